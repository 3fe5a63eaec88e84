// Stand-in for Vostok.Datacenters and Vostok.Datacenters.Kontur: datacenters are read from the cluster
// configuration folder: datacenters/local (this host's datacenter), datacenters/active (lines),
// datacenters/hosts/<datacenter> (its host names or addresses, one a line).
using Vostok.ClusterConfig.Client;
using Vostok.ClusterConfig.Client.Abstractions;
using Vostok.Datacenters;
using Vostok.Logging.Abstractions;

namespace Vostok.Datacenters
{
    public interface IDatacenters
    {
        string? GetLocalDatacenter();

        /// <summary>The datacenter that lists the host, or null.</summary>
        string? GetDatacenter(string host);

        /// <summary>The datacenters taking traffic; all known ones when none are marked active.</summary>
        IReadOnlyCollection<string> GetActiveDatacenters();
    }
}

namespace Vostok.Datacenters.Kontur
{
    public static class KonturDatacentersProvider
    {
        public static IDatacenters Get(ILog? log = null) => new ClusterConfigDatacenters(ClusterConfigClient.Default);

        private class ClusterConfigDatacenters : IDatacenters
        {
            private readonly IClusterConfigClient client;

            public ClusterConfigDatacenters(IClusterConfigClient client) => this.client = client;

            public string? GetLocalDatacenter() => client.Get(new ClusterConfigPath("datacenters/local"))?.Value;

            public string? GetDatacenter(string host) =>
                client.Get(new ClusterConfigPath("datacenters/hosts"))?.Children
                    .FirstOrDefault(dc => dc.Children.Any(h => string.Equals(h.Value, host, StringComparison.OrdinalIgnoreCase)))
                    ?.Name;

            public IReadOnlyCollection<string> GetActiveDatacenters()
            {
                var active = client.Get(new ClusterConfigPath("datacenters/active"))?.Children.Select(c => c.Value!).ToList();
                return active is {Count: > 0}
                    ? active
                    : client.Get(new ClusterConfigPath("datacenters/hosts"))?.Children.Select(c => c.Name!).ToList() ?? new List<string>();
            }
        }
    }
}

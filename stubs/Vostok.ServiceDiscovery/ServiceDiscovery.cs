// Stand-in for Vostok.ServiceDiscovery.Abstractions and Vostok.ServiceDiscovery.Kontur: replicas of a service
// are the lines of the cluster configuration file service-discovery/<environment>/<application>.
using Vostok.ClusterConfig.Client;
using Vostok.ClusterConfig.Client.Abstractions;
using Vostok.Logging.Abstractions;
using Vostok.ServiceDiscovery.Abstractions;

namespace Vostok.ServiceDiscovery.Abstractions
{
    /// <summary>
    /// Only Replicas is given here, whereas Vostok's IServiceTopology also carries the
    /// application's properties.
    /// </summary>
    public interface IServiceTopology
    {
        IReadOnlyList<Uri> Replicas { get; }
    }

    public interface IServiceLocator
    {
        /// <summary>The service's current replicas, or null when the service is not registered.</summary>
        IServiceTopology? Locate(string environment, string application);
    }
}

namespace Vostok.ServiceDiscovery.Kontur
{
    public static class ServiceLocatorProvider
    {
        public static IServiceLocator Get(ILog? log = null) => new ClusterConfigServiceLocator(ClusterConfigClient.Default, log ?? LogProvider.Get());

        private class ClusterConfigServiceLocator : IServiceLocator
        {
            private readonly IClusterConfigClient client;
            private readonly ILog log;

            public ClusterConfigServiceLocator(IClusterConfigClient client, ILog log)
            {
                this.client = client;
                this.log = log;
            }

            public IServiceTopology? Locate(string environment, string application)
            {
                var node = client.Get(new ClusterConfigPath($"service-discovery/{environment}/{application}"));
                if (node == null)
                {
                    log.Warn("Service {Application} is not registered in environment {Environment}.", application, environment);
                    return null;
                }

                return new Topology(node.Children
                    .Select(child => Uri.TryCreate(child.Value, UriKind.Absolute, out var uri) ? uri : null)
                    .OfType<Uri>()
                    .ToList());
            }
        }

        private record Topology(IReadOnlyList<Uri> Replicas) : IServiceTopology;
    }
}

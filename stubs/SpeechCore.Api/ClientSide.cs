// Stand-in for SpeechCore.Api's service proxy client side: client settings, topologies and auth info.
namespace SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.Common.Auth
{
    /// <summary>
    /// Sent with each request as the X-Api-Key and X-Session-Id headers; null values are left out.
    /// </summary>
    public class AuthInfo
    {
        public string? ApiKey { get; set; }
        public string? SessionId { get; set; }
    }
}

namespace SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide
{
    using global::SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide.Topology;

    /// <summary>
    /// The timeout covers a whole call, all replicas tried included. With tryNextReplica a replica
    /// that cannot be reached or answers 5xx is followed by the next one.
    /// </summary>
    public class ClientSettings
    {
        public ClientSettings(ITopology topology, TimeSpan? timeout = null, bool tryNextReplica = true)
        {
            Topology = topology;
            Timeout = timeout ?? TimeSpan.FromSeconds(30);
            TryNextReplica = tryNextReplica;
        }

        public ITopology Topology { get; }
        public TimeSpan Timeout { get; }
        public bool TryNextReplica { get; }
    }
}

namespace SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide.Topology
{
    public interface ITopology
    {
        /// <summary>Replica base URLs in the order to try them.</summary>
        IReadOnlyList<Uri> GetReplicas();
    }

    public class FixedTopology : ITopology
    {
        private readonly Uri[] replicas;
        private readonly bool shuffle;

        public FixedTopology(string[] urls, bool shuffle = false)
        {
            replicas = urls.Select(url => new Uri(url, UriKind.Absolute)).ToArray();
            this.shuffle = shuffle;
        }

        public IReadOnlyList<Uri> GetReplicas() => shuffle ? replicas.OrderBy(_ => Random.Shared.Next()).ToArray() : replicas;
    }

    /// <summary>
    /// Resolves the service name from a local folder: the file &lt;root&gt;/&lt;environment or "default"&gt;/&lt;service&gt;
    /// lists one replica URL a line ('#' lines skipped). The root is SERVICE_DISCOVERY_ROOT, else the nearest
    /// stubs/service-discovery above the program or the working folder. The file is read on every call.
    /// </summary>
    public class ServiceDiscoveryTopology : ITopology
    {
        private readonly string service;
        private readonly bool shuffle;
        private readonly string environment;

        public ServiceDiscoveryTopology(string service, bool shuffle, string? environment)
        {
            this.service = service;
            this.shuffle = shuffle;
            this.environment = environment ?? "default";
        }

        public IReadOnlyList<Uri> GetReplicas()
        {
            var file = Path.Combine(FindRoot(), environment, service);
            var urls = File.Exists(file)
                           ? File.ReadAllLines(file).Select(line => line.Trim()).Where(line => line.Length > 0 && !line.StartsWith('#')).ToArray()
                           : [];
            return new FixedTopology(urls, shuffle).GetReplicas();
        }

        private static string FindRoot()
        {
            if (Environment.GetEnvironmentVariable("SERVICE_DISCOVERY_ROOT") is {Length: > 0} root)
                return root;
            foreach (var start in new[] {AppContext.BaseDirectory, Directory.GetCurrentDirectory()})
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "service-discovery")))
                        return Path.Combine(dir.FullName, "stubs", "service-discovery");
            return Path.Combine(Directory.GetCurrentDirectory(), "stubs", "service-discovery");
        }
    }
}

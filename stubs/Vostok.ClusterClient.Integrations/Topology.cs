// Stand-in for Vostok.ClusterClient.Topology.SD, .Topology.CC and .Singular: cluster providers read from
// the service-discovery and cluster-config stand-ins.
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Topology;
using Vostok.ClusterConfig.Client;
using Vostok.ClusterConfig.Client.Abstractions;
using Vostok.Logging.Abstractions;
using Vostok.ServiceDiscovery.Abstractions;
using Vostok.ServiceDiscovery.Kontur;

namespace Vostok.Clusterclient.Topology.SD
{
    public class ServiceDiscoveryClusterProvider : IClusterProvider
    {
        private readonly IServiceLocator locator;
        private readonly string environment;
        private readonly string application;

        public ServiceDiscoveryClusterProvider(IServiceLocator locator, string environment, string application)
        {
            this.locator = locator;
            this.environment = environment;
            this.application = application;
        }

        public ServiceDiscoveryClusterProvider(IServiceLocator locator, string environment, string application, ILog log)
            : this(locator, environment, application)
        {
        }

        public IList<Uri> GetCluster() => locator.Locate(environment, application)?.Replicas.ToList() ?? new List<Uri>();
    }

    public static class ServiceDiscoveryConfigurationExtensions
    {
        public static void SetupServiceDiscoveryTopology(this IClusterClientConfiguration configuration, IServiceLocator locator, string environment, string application)
        {
            configuration.ClusterProvider = new ServiceDiscoveryClusterProvider(locator, environment, application);
            configuration.TargetEnvironment = environment;
            configuration.TargetServiceName ??= application;
        }
    }
}

namespace Vostok.Clusterclient.Topology.CC
{
    /// <summary>Replicas are the values under a cluster-config path (one URL per value).</summary>
    public class ClusterConfigClusterProvider : IClusterProvider
    {
        private readonly IClusterConfigClient client;
        private readonly ClusterConfigPath path;
        private readonly ILog log;

        public ClusterConfigClusterProvider(IClusterConfigClient client, ClusterConfigPath path, ILog log)
        {
            this.client = client;
            this.path = path;
            this.log = log;
        }

        public IList<Uri> GetCluster()
        {
            var node = client.Get(path);
            var values = node == null ? new List<string?>() : node.Children.Any() ? node.Children.Select(c => c.Value).ToList() : new List<string?> { node.Value };
            var replicas = new List<Uri>();
            foreach (var value in values)
                if (Uri.TryCreate(value, UriKind.Absolute, out var uri))
                    replicas.Add(uri);
                else if (!string.IsNullOrWhiteSpace(value))
                    log.Warn("Cluster config path {path} holds a value that is no URL: {value}.", path, value);
            return replicas;
        }
    }
}

namespace Vostok.Clusterclient.Singular
{
    public class SingularClientSettings
    {
        public SingularClientSettings(string targetEnvironment, string targetService)
        {
            TargetEnvironment = targetEnvironment;
            TargetService = targetService;
        }

        public string TargetEnvironment { get; }
        public string TargetService { get; }
    }

    public static class SingularConfigurationExtensions
    {
        /// <summary>Routes to the target service the way the Singular gateway would: to the replicas service discovery gives for it.</summary>
        public static void SetupSingular(this IClusterClientConfiguration configuration, SingularClientSettings settings)
        {
            configuration.ClusterProvider = new Topology.SD.ServiceDiscoveryClusterProvider(ServiceLocatorProvider.Get(configuration.Log), settings.TargetEnvironment, settings.TargetService);
            configuration.TargetEnvironment = settings.TargetEnvironment;
            configuration.TargetServiceName = settings.TargetService;
        }
    }
}

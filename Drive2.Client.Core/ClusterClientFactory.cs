using System;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Topology.SD;
using Vostok.Logging.Abstractions;
using Vostok.ServiceDiscovery.Kontur;

namespace Drive2.Client.Core
{
    public static class ClusterClientFactory
    {
        private const string ServiceName = "Drive2";

        /// <summary>
        /// An explicit address is the only replica; without one the replicas come from service discovery.
        /// bufferFactory is not used: the transport here keeps no buffer pool of its own.
        /// </summary>
        public static IClusterClient Get(Uri uri, ILog log, string clientApplicationName = null, Func<int, byte[]> bufferFactory = null, string environmentName = null) =>
            new ClusterClient(log, configuration =>
            {
                if (uri != null)
                    configuration.ClusterProvider = new FixedClusterProvider(uri);
                else
                    configuration.SetupServiceDiscoveryTopology(ServiceLocatorProvider.Get(log), environmentName ?? "default", ServiceName);
                configuration.TargetServiceName = ServiceName;
                configuration.ClientApplicationName = clientApplicationName;
            });

        public static IClusterClient GetForLocalDriveClient(Uri uri, ILog log) =>
            new ClusterClient(log, configuration => configuration.ClusterProvider = new FixedClusterProvider(uri));
    }
}

/*
 * Builds cluster clients whose replica list comes from the topology provider chosen for a service
 * type. Each client gets universal transport and weighed replica ordering with adaptive health and
 * datacenter awareness. It also gets distributed tracing, adaptive throttling, replica budgeting
 * and up to three replicas per request. The timeout defaults to thirty seconds. The caller's setup
 * runs last and can override any of these settings.
 */
using System;
using Portal.Common;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Ordering.Weighed;
using Vostok.Clusterclient.Core.Ordering.Weighed.Adaptive;
using Vostok.Clusterclient.Core.Ordering.Storage;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Transport;
using Vostok.Datacenters;
using Vostok.Datacenters.Kontur;
using Vostok.Logging.Abstractions;
using Vostok.ClusterClient.Datacenters;
using Vostok.Telemetry.Kontur;

namespace Portal.ClientEx.Common.ClusterClient
{
    internal class TopologyNameClusterClientFactory : IClusterClientFactory
    {
        private readonly ITopologyNameClusterProvider topologyNameClusterProvider;

        public TopologyNameClusterClientFactory(ServiceType serviceType, ILog log)
        {
            // The provider is resolved once per factory, so every client built by this factory
            // shares the same topology.
            topologyNameClusterProvider = TopologyNameClusterProviderFactory.DefaultFor(serviceType, log);
        }

        public IClusterClient InitializeClusterClient(ILog log, ClusterClientSetup configOverride, TimeSpan? defaultTimeout = null)
        {
            var topologyName = topologyNameClusterProvider.TopologyName;
            var datacenters = KonturDatacentersProvider.Get();
            
            return new global::Vostok.Clusterclient.Core.ClusterClient(log,
                clientConfiguration =>
                {
                    clientConfiguration.DeduplicateRequestUrl = true;
                    clientConfiguration.SetupUniversalTransport();
                    clientConfiguration.SetupWeighedReplicaOrdering(builder =>
                    {
                        builder.AddAdaptiveHealthModifierWithLinearDecay(TimeSpan.FromMinutes(5), 1.5, 0.5);
                        builder.SetupAvoidInactiveDatacentersWeightModifier(datacenters);
                    });
                    clientConfiguration.SetupDistributedKonturTracing();
                    
                    clientConfiguration.MaxReplicasUsedPerRequest = 3;
                    // The cast requires the provider to also implement IClusterProvider, as
                    // TopologyNameClusterProvider does; any other implementation throws
                    // InvalidCastException when the configuration runs.
                    clientConfiguration.ClusterProvider = (IClusterProvider)topologyNameClusterProvider;
                    clientConfiguration.TargetServiceName = topologyName;
                    clientConfiguration.SetupAdaptiveThrottling();
                    clientConfiguration.SetupReplicaBudgeting();
                    clientConfiguration.ReplicaStorageScope = ReplicaStorageScope.Process;
                    // A null defaultTimeout falls back to the thirty-second constant.
                    clientConfiguration.DefaultTimeout = defaultTimeout ?? ClusterClientConstants.DefaultTimeout;
                    
                    // Runs after all the defaults, so its settings win; a null delegate here would
                    // throw, which is why the sender substitutes a no-op.
                    configOverride(clientConfiguration);
                });
        }
    }
}

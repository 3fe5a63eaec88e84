/*
 * Builds a ClusterClient with a fake cluster provider, a fixed target service name, as-is replica
 * ordering, the universal transport and process-wide replica storage.
 */
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Ordering;
using Vostok.Clusterclient.Core.Ordering.Storage;
using Vostok.Logging.Abstractions;
using Vostok.Clusterclient.Transport;
using Portal.ClientEx.Common.ClusterClient;

namespace Portal.ClientEx.Alwiss;

internal class MinimalClusterClientFactory: IClusterClientFactory
{
    public  IClusterClient InitializeClusterClient(ILog log, ClusterClientSetup? configOverride, TimeSpan? defaultTimeout = null)
    {
        return new Vostok.Clusterclient.Core.ClusterClient(log, setup =>
        {
            setup.ClusterProvider = new Portal.Common.FakeClusterProvider();
            setup.TargetServiceName = "alwiss";
            setup.ReplicaOrdering = new AsIsReplicaOrdering();
            setup.SetupUniversalTransport();
            setup.ReplicaStorageScope = ReplicaStorageScope.Process;
            // The timeout argument takes priority over the library default. configOverride runs
            // last, so it can replace any setting made above.
            setup.DefaultTimeout = defaultTimeout ?? ClusterClientConstants.DefaultTimeout;
            configOverride?.Invoke(setup);
        });
    }
}

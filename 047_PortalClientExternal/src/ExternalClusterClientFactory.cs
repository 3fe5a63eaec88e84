/*
 * Builds a Vostok cluster client whose replicas and service name come from the injected alwiss
 * provider. It applies fixed defaults, then hands the setup to the caller's override delegate.
 */
using System;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Misc;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Modules;
using Vostok.Clusterclient.Core.Ordering;
using Vostok.Clusterclient.Core.Ordering.Storage;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Clusterclient.Transport;
using Vostok.Logging.Abstractions;

namespace Portal.Client.External;
/// <summary>
/// Фабрика для инициализации ClusterClient
/// </summary>
internal class ExternalClusterClientFactory: IClusterClientFactory
{
    private readonly IAlwissClusterProvider alwissClusterProvider;

    public ExternalClusterClientFactory(IAlwissClusterProvider alwissClusterProvider)
        => this.alwissClusterProvider = alwissClusterProvider;

    public IClusterClient InitializeClusterClient(ILog log, ClusterClientSetup configOverride, TimeSpan? defaultTimeout = null)
    {
        return new global::Vostok.Clusterclient.Core.ClusterClient(
            log,
            new ClusterClientSetup(cfg =>
            {
                cfg.TargetServiceName = alwissClusterProvider.ServiceName;
                cfg.ClusterProvider = alwissClusterProvider;
                cfg.SetupUniversalTransport();
                // Every request goes to a single replica, replacing whatever strategy the request
                // itself carries.
                cfg.AddRequestModule(new EnforceRequestStrategyModule(new SingleReplicaRequestStrategy()));
                cfg.DeduplicateRequestUrl = true;
                // A null timeout falls back to the shared client default.
                cfg.DefaultTimeout = defaultTimeout ?? ClusterClientConstants.DefaultTimeout;
                // Replicas are tried in the order the provider returns them.
                cfg.ReplicaOrdering = new AsIsReplicaOrdering();
                cfg.ReplicaStorageScope = ReplicaStorageScope.Process;
                // This runs last, so any setting the caller assigns replaces the defaults above. A
                // null delegate throws here when the setup runs.
                configOverride(cfg);
            }));
    }
}

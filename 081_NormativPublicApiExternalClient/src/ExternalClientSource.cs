/*
 * Builds one cluster client for the external API: each request gets an API key and a user-agent
 * carrying the client assembly's informational version, streams its response, and goes to the
 * single configured URL. Each Get method wraps that same cluster client in a new
 * NormativApiClusterClient.
 */
using System;
using System.Linq;
using System.Reflection;
using Normativ.PublicApi.Client.Core;
using Normativ.PublicApi.Client.Core.CoreClient;
using Normativ.PublicApi.Client.Core.RequestTransform;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Ordering;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Core.Transforms;
using Vostok.Clusterclient.Transport;
using Vostok.Logging.Abstractions;

namespace Normativ.PublicApi.ExternalClient
{
    internal class ExternalClientSource : IClientSource
    {
        private readonly IClusterClient clusterClient;

        /// <summary>
        /// If the assembly has no informational version attribute, the user-agent becomes
        /// "new-external/unknown".
        /// </summary>
        private static readonly string version =
            (Attribute.GetCustomAttribute(
                    typeof(NormativApiClusterClient).Assembly, typeof(AssemblyInformationalVersionAttribute))
                as AssemblyInformationalVersionAttribute)?.InformationalVersion
            ?? "unknown";

        public ExternalClientSource(ILog log, NormativApiClientSettings settings)
        {
            clusterClient = new ClusterClient(
                log,
                c =>
                {
                    c.SetupUniversalTransport(
                        new UniversalTransportSettings {UseResponseStreaming = _ => true});
                    // The key comes from the provider delegate, not a stored string.
                    c.AddRequestTransform(new ApiKeyRequestTransform(settings.ApiKeyProvider));
                    c.AddRequestTransform(
                        new AdHocRequestTransform(r => r.WithUserAgentHeader($"new-external/{version}")));
                    c.DefaultRequestStrategy = Strategy.Sequential1;
                    c.DefaultTimeout = settings.DefaultTimeout;
                    c.ReplicaOrdering = new AsIsReplicaOrdering();
                    // The single Url is listed five times, so the sequential strategy sees five
                    // replicas, all the same address, kept in this order by AsIsReplicaOrdering.
                    c.ClusterProvider = new FixedClusterProvider(Enumerable.Repeat(settings.Url, 5).ToArray());
                });
        }

        #region Implementation of IClientSource

        /// <summary>
        /// All three methods share clusterClient, so transforms, timeout and topology are
        /// identical.
        /// </summary>
        public INormativApiHttpClient GetForAccountingCalendar()
            => new NormativApiClusterClient(clusterClient);

        public INormativApiHttpClient GetForProductionCalendar()
            => new NormativApiClusterClient(clusterClient);

        public INormativApiHttpClient GetForContentService()
            => new NormativApiClusterClient(clusterClient);

        #endregion
    }
}

/*
 * Resolves one cluster address for a service by looking up the service's enum member name in the
 * topology map that ExternalTopologyFactory fetches. Each GetCluster call re-reads that map, which
 * comes from the factory's cache while it is fresh, and wraps the single address in a list.
 */
using System;
using System.Collections.Generic;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Logging.Abstractions;

namespace Portal.Common
{
    internal class AlwissClusterProvider : IAlwissClusterProvider
    {
        private readonly string alwissUri;
        private readonly ILog log;
        public string ServiceName { get; }
        private readonly ServiceType serviceType;

        public AlwissClusterProvider(string alwissUri, ServiceType serviceType, ILog log)
        {
            this.alwissUri = alwissUri;
            this.serviceType = serviceType;
            this.log = log;
            // The enum member name is the lookup key, and the topology map compares keys
            // case-insensitively, so key casing does not matter.
            ServiceName = Enum.GetName(typeof(ServiceType), serviceType);
        }

        public IList<Uri> GetCluster() => new List<Uri> { new Uri(GetNginxUri()) };

        private string GetNginxUri()
        {
            // Blocks the calling thread on the async fetch because GetCluster is synchronous.
            var result = ExternalTopologyFactory.GetExternalTopology(alwissUri, log).ConfigureAwait(false).GetAwaiter().GetResult();

            if (result.TryGetValue(ServiceName, out var uri))
                return uri;
            // Thrown when the topology loaded but has no entry for this service; fetch failures
            // come from the factory instead.
            throw new PortalClientException($"Alwiss configuration not contain uri for service: {serviceType}. Please, send message to Mattermost in channel #portal");
        }
    }
}

/*
 * Groups the four management clients behind one object, creating each on first access of its
 * property and returning the same instance afterward. All of them are built from the settings and
 * cluster client factory captured by the constructor.
 */
using Portal.ClientEx.Common.ClusterClient;

namespace Portal.ApiKeys
{
    internal class ManagementClient : IManagementClient
    {
        private readonly Common.ClientSettings settings;
        private readonly IClusterClientFactory clusterClientFactory;
        IApiKeysClient apiKeys;
        IClientsClient clients;
        IClaimsClient claims;
        IScopesClient scopes;

        public ManagementClient(Common.ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            this.settings = settings;
            this.clusterClientFactory = clusterClientFactory;
        }

        /// <summary>
        /// A null field means that client has not been created yet.
        /// </summary>
        public IApiKeysClient ApiKeys => apiKeys ?? (apiKeys = new ApiKeysClient(settings, clusterClientFactory));
        public IClientsClient Clients => clients ?? (clients = new ClientsClient(settings, clusterClientFactory));
        public IClaimsClient Claims => claims ?? (claims = new ClaimsClient(settings, clusterClientFactory));
        public IScopesClient Scopes => scopes ?? (scopes = new ScopesClient(settings, clusterClientFactory));
    }
}

/*
 * Sends client management requests to the ApiKeyResolver service. Each method builds its HTTP
 * request with ClientsRequestFactory, which carries the settings' auth provider, and passes it to
 * one shared ClusterClientRequestSender that returns an OperationResult. Changes to a client,
 * including its claims, attributes, OIDC settings and scopes, plus archive, restore and delete, go
 * with Sequential2, while get and both searches go with Forking2.
 */
using System;
using System.Threading.Tasks;
using Vostok.Logging.Abstractions;
using Portal.ApiKeys.Responses;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;

namespace Portal.ApiKeys
{
    internal class ClientsClient : IClientsClient
    {
        private readonly ILog log;
        private readonly ClientsRequestFactory factory;
        private readonly ClusterClientRequestSender sender;

        public ClientsClient(Common.ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new ClientsRequestFactory(settings.AuthProvider);
            // The sender is set up as in the other management clients: ApiKeyResolver response
            // handler, the settings' default timeout, and a cluster client setup that is null when
            // UnderlyingClientSettings is null.
            sender = new ClusterClientRequestSender(clusterClientFactory, 
                Common.ServiceResponseHandlerFactory.HandlerFor(Common.ServiceType.ApiKeyResolver),
                settings.DefaultTimeout, 
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<Common.OperationResult<CreatedClientResponse>> CreateAsync(CreateClientRequest request, TimeSpan? timeout = null)
            => sender.SendAsync<CreatedClientResponse>(factory.CreateRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        /// <summary>
        /// Patching is split by target: the client itself, its claims, its attributes, its OIDC
        /// settings and its OIDC scopes each have their own request type and factory method.
        /// </summary>
        public Task<Common.OperationResult> PatchClientAsync(PatchClientRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.PatchRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        public Task<Common.OperationResult> PatchClaimsAsync(PatchClientClaimsRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.PatchClaimsRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        public Task<Common.OperationResult> PatchAttributesAsync(PatchClientAttributesRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.PatchAttributesRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        /// <summary>
        /// These two OIDC patches pass Vostok's Strategy.Sequential2 directly, instead of the
        /// Common.RequestStrategy.Sequential2 used by the other methods.
        /// </summary>
        public Task<Common.OperationResult> PatchOidcSettingsAsync(PatchClientOidcSettingsRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.PatchOidcSettingsRequest(request), Vostok.Clusterclient.Core.Strategies.Strategy.Sequential2, log, timeout);

        public Task<Common.OperationResult> PatchOidcScopesAsync(PatchClientOidcScopesRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.PatchOidcScopesRequest(request), Vostok.Clusterclient.Core.Strategies.Strategy.Sequential2, log, timeout);

        public Task<Common.OperationResult> ArchiveAsync(ArchiveClientRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.ArchiveRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        public Task<Common.OperationResult> RestoreAsync(RestoreClientRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.RestoreRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        /// <summary>
        /// Fetches one client by its Guid id through the factory's id-based request builder.
        /// </summary>
        public Task<Common.OperationResult<ClientDto>> GetAsync(Guid clientId, TimeSpan? timeout = null)
            => sender.SendAsync<ClientDto>(factory.GetRequest(clientId), Common.RequestStrategy.Forking2, log, timeout);

        public Task<Common.OperationResult> DeleteAsync(DeleteClientRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.DeleteRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        /// <summary>
        /// The two SearchAsync overloads are told apart by request type, which also picks the
        /// factory overload: either a general client search or a search by API key. Both return a
        /// SearchResponse of ClientDto.
        /// </summary>
        public Task<Common.OperationResult<SearchResponse<ClientDto>>> SearchAsync(SearchClientsRequest request, TimeSpan? timeout = null)
            => sender.SendAsync<SearchResponse<ClientDto>>(factory.SearchRequest(request), Common.RequestStrategy.Forking2, log, timeout);

        public Task<Common.OperationResult<SearchResponse<ClientDto>>> SearchAsync(SearchClientsByApiKeyRequest request, TimeSpan? timeout = null)
            => sender.SendAsync<SearchResponse<ClientDto>>(factory.SearchRequest(request), Common.RequestStrategy.Forking2, log, timeout);
    }
}

/*
 * Sends API key management requests (issue, patch, revoke, search, get) to the ApiKeyResolver
 * service. Each method turns its request into an HTTP request through ApiKeysRequestFactory, which
 * is given the settings' auth provider, and hands it to one shared ClusterClientRequestSender.
 * Every call here uses the Sequential2 strategy, reads included.
 */
using System;
using System.Threading.Tasks;
using Vostok.Logging.Abstractions;
using Portal.ApiKeys.Responses;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;

namespace Portal.ApiKeys
{
    internal class ApiKeysClient : IApiKeysClient
    {
        private readonly ILog log;
        private readonly ApiKeysRequestFactory factory;
        private readonly ClusterClientRequestSender sender;

        public ApiKeysClient(Common.ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new ApiKeysRequestFactory(settings.AuthProvider);
            // The sender reads responses with the ApiKeyResolver handler and is given the
            // settings' default timeout; when UnderlyingClientSettings is null, the
            // null-conditional passes null as the cluster client setup.
            sender = new ClusterClientRequestSender(
                clusterClientFactory, 
                Common.ServiceResponseHandlerFactory.HandlerFor(Common.ServiceType.ApiKeyResolver),
                settings.DefaultTimeout, 
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<Common.OperationResult<CreatedApiKeyResponse>> IssueAsync(IssueKeyRequest request, TimeSpan? timeout = null)
            => sender.SendAsync<CreatedApiKeyResponse>(factory.IssueRequest(request), Common.RequestStrategy.Sequential2, log, timeout);
        
        public Task<Common.OperationResult> PatchAsync(PatchKeyRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.PatchRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        public Task<Common.OperationResult> RevokeAsync(RevokeKeyRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.RevokeRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        public Task<Common.OperationResult<SearchResponse<ApiKeyDto>>> SearchAsync(SearchKeysRequest request, TimeSpan? timeout = null)
            => sender.SendAsync<SearchResponse<ApiKeyDto>>(factory.SearchRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        public Task<Common.OperationResult<ApiKeyDto>> GetAsync(GetKeyRequest request, TimeSpan? timeout = null)
            => sender.SendAsync<ApiKeyDto>(factory.GetRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        /// <summary>
        /// Wraps a plain key string in a GetKeyRequest via KeyIdentity.Plain and delegates to the
        /// request-based GetAsync, so both overloads share one request builder.
        /// </summary>
        public Task<Common.OperationResult<ApiKeyDto>> GetAsync(string apiKey, TimeSpan? timeout = null)
            => GetAsync(new GetKeyRequest { ApiKeyIdentity = KeyIdentity.Plain(apiKey) }, timeout);
    }
}

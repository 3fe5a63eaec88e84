/*
 * Implements the master API key client on top of the v3.0 clients and keys endpoints and the v1.4
 * key search. Every call goes through one ClusterClientRequestSender that uses the ApiKeyResolver
 * response handler, the configured default timeout and an optional cluster setup. The resolve
 * methods form a chain: each IApiKeyClient resolve builds a ResolveKeyRequest, that overload
 * builds a ResolveKeyRequestV2, and only the V2 overload sends a request. Each step maps the
 * result back into its own older response shape with AsResult.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Portal.ApiKeys;
using Portal.ApiKeys.Responses;
using Portal.ClientEx.ApiKeys.Core;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Vostok.Logging.Abstractions;

namespace Portal.ApiKeys
{
    internal class MasterApiKeyClient : IMasterApiKeyClient, ICoreApiKeyClient
    {
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;
        private readonly ApiKeysRequestFactory factory;
        private readonly ClientSettings settings;
        private readonly IClusterClientFactory clusterClientFactory;
        private readonly ClientsRequestFactory clientRequestFactory;

        /// <summary>
        /// Created on first access to Management and reused after that.
        /// </summary>
        private IManagementClient management;

        /// <summary>
        /// A null settings throws ArgumentNullException. The cluster client factory is stored
        /// without a check.
        /// </summary>
        internal MasterApiKeyClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.clusterClientFactory = clusterClientFactory;
            clientRequestFactory = new ClientsRequestFactory(settings.AuthProvider);
            log = settings.VostokLog;
            factory = new ApiKeysRequestFactory(this.settings.AuthProvider);
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.ApiKeyResolver),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public IManagementClient Management => management ?? (management = new ManagementClient(settings, clusterClientFactory));

        /// <summary>
        /// Creating a key is done by creating a client. ServiceName becomes the client name, the
        /// key Guid is sent as a string, and a fresh random InitiatorId is generated on each call.
        /// The package is always "default".
        /// </summary>
        public Task<OperationResult> CreateAsync(CreateApiKeyRequest request, TimeSpan? timeout = null)
        {
            var requestCls = new CreateClientRequest
            {
                Name = request.ServiceName,
                ApiKey = new CreateKeyRequest { ApiKey = request.ApiKey.ToString() },
                Claims = request.Claims,
                InitiatorId = Guid.NewGuid(),
                Package = "default",
            };

            return sender.SendAsync(clientRequestFactory.CreateRequest(requestCls), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Uses the v1.4 search request, whose only query parameter is the optional filter.
        /// </summary>
        public Task<OperationResult<SearchApiKeyResponse>> SearchAsync(SearchApiKeyRequest searchRequest, TimeSpan? timeout = null)
        {
            return sender.SendAsync<SearchApiKeyResponse>(
                factory.SearchRequestV1(searchRequest),
                RequestStrategy.Sequential2,
                log,
                timeout);
        }

        /// <summary>
        /// Resolves with only the key set and maps the result to ServiceName and Claims, copying
        /// the claims into an array.
        /// </summary>
        public async Task<OperationResult<ResolveApiKeyResponse>> ResolveApiKeyAsync(Guid apiKey, TimeSpan? timeout = null)
        {
            var result = await ResolveApiKeyAsync(new ResolveKeyRequestV2(apiKey.ToString()), timeout).ConfigureAwait(false);
            return result.AsResult(
                r => new ResolveApiKeyResponse
                {
                    ServiceName = r.ClientName,
                    Claims = r.Claims.ToArray()
                });
        }

        /// <summary>
        /// Passes claims and attributes through to the V2 request. The returned ApiKey is copied
        /// from this request, not from the response.
        /// </summary>
        public async Task<OperationResult<ResolvedApiKeyDto>> ResolveApiKeyAsync(ResolveKeyRequest request, TimeSpan? timeout = null)
        {
            var result = await ResolveApiKeyAsync(
                new ResolveKeyRequestV2
                {
                    ApiKey = request.ApiKey.ToString(),
                    Claims = request.Claims,
                    Attributes = request.Attributes,
                }, 
                timeout).ConfigureAwait(false);

            return result.AsResult(
                r => new ResolvedApiKeyDto
                {
                    ApiKey = request.ApiKey,
                    Status = r.Status,
                    ClientId = r.ClientId,
                    ClientName = r.ClientName,
                    Claims = r.Claims,
                    Attributes = r.Attributes,
                });
        }

        /// <summary>
        /// Every other overload in the class ends here. It is the only call in this class sent with
        /// the MinimalTimeFirstFireForking3 strategy; the rest use Sequential2.
        /// </summary>
        public Task<OperationResult<ResolvedApiKey>> ResolveApiKeyAsync(
            ResolveKeyRequestV2 request,
            TimeSpan? timeout = null)
        {
            return sender.SendAsync<ResolvedApiKey>(
                factory.ResolveKeyRequest(request),
                RequestStrategy.MinimalTimeFirstFireForking3,
                log,
                timeout);
        }

        public Task<OperationResult<ClientInfo>> ResolveClientAsync(
            ResolveClientRequest request,
            TimeSpan? timeout = null)
        {
            return sender.SendAsync<ClientInfo>(
                factory.ResolveClientRequest(request),
                RequestStrategy.Sequential2,
                log,
                timeout);
        }

        /// <summary>
        /// As an explicit interface member, this is reachable only through an IApiKeyClient
        /// reference. It reduces a resolved key to its client name.
        /// </summary>
        async Task<OperationResult<string>> IApiKeyClient.ResolveAsync(Guid apiKey, TimeSpan? timeout)
        {
            var result = await ResolveApiKeyAsync(new ResolveKeyRequest(apiKey), timeout).ConfigureAwait(false);
            return result.AsResult(r => r.ClientName);
        }

        /// <summary>
        /// Keeps only the client name, as ServiceName, and the claims from the resolved key.
        /// </summary>
        async Task<OperationResult<ApiKeyInfo>> IApiKeyClient.ResolveApiKeyAsync(Guid apiKey, TimeSpan? timeout)
        {
            var result = await ResolveApiKeyAsync(new ResolveKeyRequest(apiKey), timeout).ConfigureAwait(false);
            return result.AsResult(
                r => new ApiKeyInfo
                {
                    ServiceName = r.ClientName,
                    Claims = r.Claims,
                });
        }
    }
}

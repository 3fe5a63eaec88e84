/*
 * Exposes an IMasterApiKeyClient in which every resolution call is served by a CachedApiKeyClient,
 * while management access, creation and search go to the uncached master client. Several members
 * only adapt result shapes, mapping the cached ResolvedApiKeyDto or ApiKeyInfo into the response
 * types the older interfaces expect.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Portal.ClientEx.ApiKeys.Core;
using Portal.Common;

namespace Portal.ApiKeys
{
    internal class CachedMasterApiKeyClient : IMasterApiKeyClient
    {
        private readonly CachedApiKeyClient cachedApiKeyClient;
        private readonly IMasterApiKeyClient masterApiKeyClient;

        public CachedMasterApiKeyClient(CachedApiKeyClient cachedApiKeyClient, IMasterApiKeyClient masterApiKeyClient)
        {
            this.cachedApiKeyClient = cachedApiKeyClient;
            this.masterApiKeyClient = masterApiKeyClient;
        }

        public IManagementClient Management => masterApiKeyClient.Management;

        public Task<Common.OperationResult<string>> ResolveAsync(Guid apiKey, TimeSpan? timeout = null)
            => cachedApiKeyClient.ResolveAsync(apiKey, timeout);

        /// <summary>
        /// Implemented explicitly because IApiKeyClient declares a ResolveApiKeyAsync(Guid) with a
        /// different return type, and C# cannot overload on return type alone. It resolves through
        /// the cached client and copies the client name and claims into a ResolveApiKeyResponse,
        /// with the claims materialized into an array.
        /// </summary>
        async Task<Common.OperationResult<ResolveApiKeyResponse>> IMasterApiKeyClient.ResolveApiKeyAsync(Guid apiKey, TimeSpan? timeout)
        {
            var resolveResult = await cachedApiKeyClient
                .ResolveApiKeyAsync(new ResolveKeyRequest(apiKey), timeout)
                .ConfigureAwait(false);
            return resolveResult.AsResult(dto => new ResolveApiKeyResponse
            {
                ServiceName = dto.ClientName,
                Claims = dto.Claims.ToArray()
            });
        }

        /// <summary>
        /// Writes and searches bypass the cache.
        /// </summary>
        public Task<Common.OperationResult> CreateAsync(CreateApiKeyRequest request, TimeSpan? timeout = null)
            => masterApiKeyClient.CreateAsync(request, timeout);

        public Task<Common.OperationResult<SearchApiKeyResponse>> SearchAsync(SearchApiKeyRequest searchRequest, TimeSpan? timeout = null)
            => masterApiKeyClient.SearchAsync(searchRequest, timeout);

        public Task<Common.OperationResult<ResolvedApiKeyDto>> ResolveApiKeyAsync(ResolveKeyRequest request, TimeSpan? timeout = null)
            => cachedApiKeyClient.ResolveApiKeyAsync(request, timeout);

        public Task<Common.OperationResult<ResolvedApiKey>> ResolveApiKeyAsync(ResolveKeyRequestV2 request, TimeSpan? timeout = null)
            => cachedApiKeyClient.ResolveApiKeyAsync(request, timeout); 
        
        public Task<Common.OperationResult<ClientInfo>> ResolveClientAsync(ResolveClientRequest request, TimeSpan? timeout = null)
            => cachedApiKeyClient.ResolveClientAsync(request, timeout);

        /// <summary>
        /// The IApiKeyClient version of the Guid overload, returning the ApiKeyInfo shape from the
        /// cached client unchanged.
        /// </summary>
        Task<Common.OperationResult<ApiKeyInfo>> IApiKeyClient.ResolveApiKeyAsync(Guid apiKey, TimeSpan? timeout)
            => cachedApiKeyClient.ResolveApiKeyAsync(apiKey, timeout);
    }
}

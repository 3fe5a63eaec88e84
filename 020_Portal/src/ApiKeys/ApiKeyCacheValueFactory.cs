/*
 * Builds cache entries for API key resolution by calling the wrapped client and marking which
 * results may be stored. Successful resolutions and AccessDenied errors are flagged for caching,
 * while any other error is returned but flagged not to be cached.
 */
using System.Threading.Tasks;
using Portal.ClientEx.Common.Caching;

namespace Portal.ApiKeys
{
    internal class ApiKeyCacheValueFactory : ICacheValueFactory<ResolveKeyRequestV2, Common.OperationResult<ResolvedApiKey>>
    {
        private readonly IApiKeyClient apiKeyClient;
        public ApiKeyCacheValueFactory(IApiKeyClient apiKeyClient)
        {
            this.apiKeyClient = apiKeyClient;
        }

        public async Task<CacheFactoryResult<Common.OperationResult<ResolvedApiKey>>> CreateAsync(ResolveKeyRequestV2 request)
        {
            var result = await apiKeyClient.ResolveApiKeyAsync(request).ConfigureAwait(false);
            var shouldBeCached = result.IsSuccessful() || result.ServiceErrorStatus == Common.ErrorStatus.AccessDenied;
            return new CacheFactoryResult<Common.OperationResult<ResolvedApiKey>>(shouldBeCached, result);
        }
    }
}

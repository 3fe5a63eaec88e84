using System.Threading.Tasks;
using Portal.ClientEx.Common.Caching;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Loads client lookups for the cache and decides which results may be stored.
    /// </summary>
    internal class ClientCacheValueFactory : ICacheValueFactory<ResolveClientRequest, Common.OperationResult<ClientInfo>>
    {
        private readonly IApiKeyClient apiKeyClient;
        public ClientCacheValueFactory(IApiKeyClient apiKeyClient)
        {
            this.apiKeyClient = apiKeyClient;
        }

        public async Task<CacheFactoryResult<Common.OperationResult<ClientInfo>>> CreateAsync(ResolveClientRequest request)
        {
            var result = await apiKeyClient.ResolveClientAsync(request).ConfigureAwait(false);
            // ClientNotFound is kept alongside successes, so repeated lookups of a missing client do not
            // hit the service each time. Other errors are not stored.
            var shouldBeCached = result.IsSuccessful() || result.ServiceErrorStatus == Common.ErrorStatus.ClientNotFound;
            return new CacheFactoryResult<Common.OperationResult<ClientInfo>>(shouldBeCached, result);
        }
    }
}

/*
 * Wraps a master client so that the key-client calls are cached while the uncached master is kept
 * beside the cached one.
 */
namespace Portal.ApiKeys
{
    internal static class IMasterApiKeyClientExtensions
    {
        public static CachedMasterApiKeyClient WithApiKeyClientCaching(
            this IMasterApiKeyClient apiKeyClient,
            ApiKeyCacheSettings settings)
        {
            // The cache timeouts come from the settings.
            return new CachedMasterApiKeyClient(apiKeyClient.WithCaching(settings.ExpirationTimeout, settings.AliveTimeout), apiKeyClient);
        }
    }
}

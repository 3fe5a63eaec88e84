/*
 * Provides entry points that wrap any IApiKeyClient in a CachedApiKeyClient with optional
 * expiration and alive timeouts.
 */
using System;

namespace Portal.ApiKeys
{
    public static class IApiKeyClientExtensions
    {
        public static CachedApiKeyClient WithCaching(
            this IApiKeyClient apiKeyClient,
            TimeSpan? expirationTimeout = null,
            TimeSpan? aliveTimeout = null)
        {
            return new CachedApiKeyClient(apiKeyClient, expirationTimeout, aliveTimeout);
        }

        /// <summary>
        /// Unpacks ApiKeyCacheSettings into the same two timeouts as the first overload.
        /// </summary>
        public static CachedApiKeyClient WithCaching(
            this IApiKeyClient apiKeyClient,
            ApiKeyCacheSettings settings)
        {
            return new CachedApiKeyClient(apiKeyClient, settings.ExpirationTimeout, settings.AliveTimeout);
        }
    }
}

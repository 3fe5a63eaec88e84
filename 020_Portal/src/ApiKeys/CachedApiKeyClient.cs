/*
 * Wraps an IApiKeyClient with two FailoverCache instances, one for API key resolution and one for
 * client resolution, each filled on demand by a value factory that calls the wrapped client. The
 * Guid-based resolve methods turn their input into a ResolveKeyRequestV2 and go through the same
 * key cache as direct V2 calls, then reshape the cached result into the older response types.
 * Dispose releases both caches together.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.ApiKeys;
using Portal.ClientEx.Common.Caching;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.ApiKeys.Core;
using Portal.Common;

namespace Portal.ApiKeys
{
    public class CachedApiKeyClient : IApiKeyClient, IDisposable, ICoreApiKeyClient
    {
        /// <summary>
        /// Defaults for the two FailoverCacheSettings timeouts, used when the constructor receives
        /// null: 10 minutes for expiration and 60 minutes for keep-alive.
        /// </summary>
        private static readonly TimeSpan DefaultExpirationTimeout = TimeSpan.FromMinutes(10.0);
        private static readonly TimeSpan DefaultAliveTimeout = TimeSpan.FromMinutes(60.0);

        private readonly FailoverCache<ResolveKeyRequestV2, Common.OperationResult<ResolvedApiKey>> resolveKeyCache;
        private readonly FailoverCache<ResolveClientRequest, Common.OperationResult<ClientInfo>> resolveClientCache;
        private bool disposed;

        public CachedApiKeyClient(IApiKeyClient client,  
            TimeSpan? expireTimeout = null,
            TimeSpan? aliveTimeout = null)
        {
            // Reassigning the checked parameter makes a null client fail here, before either value
            // factory captures it.
            client = client ?? throw new ArgumentNullException(nameof(client));

            var expirationTimeout = expireTimeout ?? DefaultExpirationTimeout;
            var keepCacheAliveTimeout = aliveTimeout ?? DefaultAliveTimeout;

            // Each cache holds up to 10,000 entries; when full, a 0.2 fraction of them is trimmed.
            resolveKeyCache = new FailoverCache<ResolveKeyRequestV2, Common.OperationResult<ResolvedApiKey>>(
                new FailoverCacheSettings(
                    expirationTimeout,
                    keepCacheAliveTimeout, 
                    10_000, 
                    trimFraction: 0.2),
                new ApiKeyCacheValueFactory(client),
                new ApiKeyRequestEqualityComparer());

            resolveClientCache = new FailoverCache<ResolveClientRequest, Common.OperationResult<ClientInfo>>(
                new FailoverCacheSettings(
                    expirationTimeout,
                    keepCacheAliveTimeout, 
                    10_000, 
                    trimFraction: 0.2),
                new ClientCacheValueFactory(client),
                new ResolveClientRequestEqualityComparer());
        }     
        
        /// <summary>
        /// Builds a MasterApiKeyClient that finds the ApiKeyResolver service by topology name. No
        /// alive timeout is passed, so the 60-minute default applies.
        /// </summary>
        public CachedApiKeyClient(Common.ClientSettings settings, TimeSpan? expireTimeout = null)
            : this(new MasterApiKeyClient(settings, new TopologyNameClusterClientFactory(Common.ServiceType.ApiKeyResolver, settings.VostokLog)), expireTimeout)
        {
            
        }

        /// <summary>
        /// Resolves through the key cache and keeps only the client name from the result.
        /// </summary>
        public async Task<Common.OperationResult<string>> ResolveAsync(Guid apiKey, TimeSpan? timeout = null)
        {
            var result = await ResolveApiKeyAsync(new ResolveKeyRequest(apiKey), timeout).ConfigureAwait(false);
            return result.AsResult(r => r.ClientName);
        }

        public async Task<Common.OperationResult<ApiKeyInfo>> ResolveApiKeyAsync(Guid apiKey, TimeSpan? timeout = null)
        {
            var result = await ResolveApiKeyAsync(new ResolveKeyRequest(apiKey)).ConfigureAwait(false);
            return result.AsResult(r => new ApiKeyInfo {ServiceName = r.ClientName, Claims = r.Claims});
        }

        public async Task<Common.OperationResult<ResolvedApiKeyDto>> ResolveApiKeyAsync(ResolveKeyRequest request, TimeSpan? timeout = null)
        {
            // The Guid key is turned into its string form so the request can be looked up in the
            // same V2 key cache that direct ResolveKeyRequestV2 calls use.
            var result = await resolveKeyCache
                .GetAsync(
                    new ResolveKeyRequestV2
                    {
                        ApiKey = request.ApiKey.ToString(),
                        Claims = request.Claims,
                        Attributes = request.Attributes
                    })
                .ConfigureAwait(false);
            // ApiKey in the returned DTO is taken from the caller's request, not from the resolved
            // entry.
            return result.AsResult(r => new ResolvedApiKeyDto
            {
                ApiKey = request.ApiKey,
                Status = r.Status,
                ClientId = r.ClientId,
                ClientName = r.ClientName,
                Claims = r.Claims,
                Attributes = r.Attributes
            });
        }

        /// <summary>
        /// Passes V2 requests straight to the key cache, whose comparer decides which requests
        /// share an entry.
        /// </summary>
        public Task<Common.OperationResult<ResolvedApiKey>> ResolveApiKeyAsync(ResolveKeyRequestV2 request, TimeSpan? timeout = null)
            => resolveKeyCache.GetAsync(request);

        public Task<Common.OperationResult<ClientInfo>> ResolveClientAsync(ResolveClientRequest request, TimeSpan? timeout = null)
            => resolveClientCache.GetAsync(request);

        /// <summary>
        /// A second call returns early once disposed is set.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            resolveKeyCache?.Dispose();
            resolveClientCache?.Dispose();

            disposed = true;
        }
    }
}

/*
 * Serves federation lists for a domain from an in-memory cache and falls back to
 * IFederationsService when an entry is absent. GetAll and Get each build a string key and go
 * through the private Get helper, which calls GetOrCreate with a 15-second period, so the service
 * is queried only when that key has no entry. GetByKeys reads the entry that GetAll fills but
 * never populates the cache itself.
 */
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations;

public class CachedFederationsProvider : IFederationsProvider
{
    public CachedFederationsProvider([NotNull] IFederationsService federationsService, [NotNull] ITalkInMemoryCache cache)
    {
        _federationsService = federationsService;
        _cache = cache;
    }

    [NotNull]
    public async Task<Federation[]> GetAll([NotNull] string domainId)
    {
        var cacheKey = GetDomainCacheKey(domainId);
        return await Get(cacheKey, async () => await _federationsService.Get(domainId, status: null, true));
    }

    [NotNull]
    public async Task<Federation[]> Get([NotNull] string domainId, FederationStatus status)
    {
        // Status is part of the key, so each status has its own entry, separate from the GetAll
        // entry; for example, domain d1 and status S give the key federations.S.d1.
        var cacheKey = GetDomainAndStatusCacheKey(domainId, status);
        return await Get(cacheKey, async () => await _federationsService.Get(domainId, status, false));
    }

    [ItemNotNull]
    public async Task<Federation[]> GetByKeys([NotNull] string domainId, [NotNull] string[] federationKeys, bool includeRemoved)
    {
        var cacheKey = GetDomainCacheKey(domainId);
        var federations = await _cache.Get<Federation[]>(cacheKey);
        // On a cache hit, the filter runs over the cached list only, so a key that is absent from
        // it yields an empty result rather than a service call; removed federations pass only when
        // includeRemoved is true.
        if (federations != null)
            return federations.Where(f => (!f.IsRemoved | includeRemoved) && federationKeys.Contains(f.Key)).ToArray();
        return await _federationsService.GetByKeys(domainId, federationKeys, includeRemoved);
    }

    [NotNull]
    private async Task<Federation[]> Get([NotNull] string cacheKey, Func<Task<Federation[]>> getFederations)
        => await _cache.GetOrCreate(cacheKey, _ => new ValueTask<Federation[]>(getFederations()), _cachePeriod);

    [NotNull]
    private static string GetDomainCacheKey([NotNull] string domainId)
        => "federations." + domainId;

    [NotNull]
    private static string GetDomainAndStatusCacheKey(string domainId, FederationStatus status) => $"federations.{status}.{domainId}";

    private readonly IFederationsService _federationsService;
    private readonly ITalkInMemoryCache _cache;
    private readonly TimeSpan _cachePeriod = TimeSpan.FromSeconds(15);
}

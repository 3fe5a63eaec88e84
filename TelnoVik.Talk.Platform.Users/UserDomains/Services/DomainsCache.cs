/*
 * Read-through cache for domains over the domains repository. Get loads a domain by id, and
 * FindDomainIdByAddress maps an already normalized address to a domain id. Each stores its result
 * with the DomainCacheSettings expiration. Every entry is tagged with its domain's id, so one
 * Invalidate call drops the id entry together with every address entry that resolved to that
 * domain.
 */
using Microsoft.Extensions.Options;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Exceptions;

namespace TelnoVik.Talk.Platform.UserDomains.Services;

internal class DomainsCache(IExtendedRepository<UserDomain> domains, ITalkInMemoryCache cache, IOptions<DomainCacheSettings> settings) : IDomainsCache
{
    public async Task<UserDomain> Get(string domainId)
    {
        var cached = await cache.TryGet<UserDomain>(IdKey(domainId));
        // A cached value is used only when it is present and non-null. Otherwise the repository is
        // queried, and an unknown id throws before anything is cached.
        if (cached is { HasValue: true, Value: not null })
            return cached.Value;
        var domain = await domains.GetAll().FirstOrDefaultAsync(d => d.Id == domainId) ?? throw new DomainNotFoundException(domainId);
        await cache.Set(IdKey(domainId), domain, settings.Value.Expiration, [Tag(domainId)]);
        return domain;
    }

    public async Task<string?> FindDomainIdByAddress(string address)
    {
        var cached = await cache.TryGet<string>(AddressKey(address));
        if (cached is { HasValue: true, Value: not null })
            return cached.Value;
        var domainId = await domains.GetAll().Where(d => d.Addresses.Contains(address)).Select(d => d.Id).FirstOrDefaultAsync();
        // Unknown addresses are not cached, so an address added to a domain later resolves at
        // once.
        if (domainId != null)
            await cache.Set(AddressKey(address), domainId, settings.Value.Expiration, [Tag(domainId)]);
        return domainId;
    }

    public async Task Invalidate(string domainId) => await cache.RemoveByTag(Tag(domainId));

    /// <summary>
    /// Example keys for domain "d1": "domains:id:d1" for the entry and "domains:d1" for its tag.
    /// </summary>
    private static string IdKey(string domainId) => $"domains:id:{domainId}";
    private static string AddressKey(string address) => $"domains:address:{address}";
    private static string Tag(string domainId) => $"domains:{domainId}";
}

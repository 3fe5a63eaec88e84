/*
 * Resolves domains for callers. FindDomainId normalizes a host or URL, then queries the repository
 * directly or goes through IDomainsCache. The by-id methods always read the repository.
 * EnsureDomainById builds on GetDomainById with removed domains excluded, while IsRootDomainId
 * uses it with them included. The address and tariff helpers work on a domain already loaded and
 * run no query.
 */
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.Billing.Common.Domain;
using TelnoVik.Talk.Platform.Billing.Tariffs.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Exceptions;

namespace TelnoVik.Talk.Platform.UserDomains.Services;

internal class UserDomainsService(IExtendedRepository<UserDomain> domains, IDomainsCache cache) : IUserDomainsService
{
    public async Task<string?> FindDomainId(string domainUrl, bool useCache = false)
    {
        var address = NormalizeAddress(domainUrl);
        // Blank input normalizes to an empty string and returns null without any lookup.
        if (string.IsNullOrEmpty(address))
            return null;
        if (useCache)
            return await cache.FindDomainIdByAddress(address);
        return await domains.GetAll().Where(d => d.Addresses.Contains(address)).Select(d => d.Id).FirstOrDefaultAsync();
    }

    /// <summary>
    /// The stored domain already holds its features and addresses, so enrich reads the same
    /// document.
    /// </summary>
    public async Task<UserDomain?> GetDomainById(string domainId, bool enrich = false, bool includeRemoved = true)
    {
        var domain = await domains.GetAll().FirstOrDefaultAsync(d => d.Id == domainId);
        // A missing domain gives null, and so does a removed one when includeRemoved is false.
        return domain == null || (domain.IsRemoved && !includeRemoved) ? null : domain;
    }

    public async Task<UserDomain> EnsureDomainById(string domainId) =>
        await GetDomainById(domainId, true, false) ?? throw new DomainNotFoundException(domainId);

    /// <summary>
    /// Removed domains are filtered in memory after the query. The result is keyed by Id, and
    /// requested ids with no stored domain are simply absent.
    /// </summary>
    public async Task<Dictionary<string, UserDomain>> GetByIds(IReadOnlyCollection<string> domainIds, bool includeRemoved) =>
        (await domains.GetAll().Where(d => domainIds.Contains(d.Id)).ToListAsync())
        .Where(d => includeRemoved || !d.IsRemoved)
        .ToDictionary(d => d.Id);

    public Task<DomainAddress> EnsurePublicDomainAddress(UserDomain domain)
    {
        var address = domain.Addresses.FirstOrDefault() ?? throw new InvalidOperationException($"У пространства {domain.Id} нет адреса");
        return Task.FromResult(new DomainAddress { Url = $"https://{address}" });
    }

    public async Task<bool> IsRootDomainId(string domainId) => (await GetDomainById(domainId))?.IsRootDomain == true;

    /// <summary>
    /// Returns the first tariff whose Product matches, or null when none does.
    /// </summary>
    public Task<Tariff?> GetDomainTariff(UserDomain domain, TalkProduct product) =>
        Task.FromResult(domain.Tariffs.FirstOrDefault(t => t.Product == product));

    /// <summary>
    /// "https://Talk.Example.org:443/path" and "talk.example.org" name the same address.
    /// </summary>
    internal static string NormalizeAddress(string domainUrl)
    {
        var value = domainUrl.Trim();
        if (Uri.TryCreate(value.Contains("://") ? value : "https://" + value, UriKind.Absolute, out var uri))
            value = uri.Host;
        return value.ToLowerInvariant();
    }
}

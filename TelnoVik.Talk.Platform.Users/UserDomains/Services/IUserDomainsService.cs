using TelnoVik.Talk.Platform.Billing.Common.Domain;
using TelnoVik.Talk.Platform.Billing.Tariffs.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Platform.UserDomains.Services;

public interface IUserDomainsService
{
    /// <summary>
    /// The id of the domain answering on the given host or URL, removed ones included; null when
    /// none does. useCache reads the domain list through the domains cache.
    /// </summary>
    Task<string?> FindDomainId(string domainUrl, bool useCache = false);

    Task<UserDomain?> GetDomainById(string domainId, bool enrich = false, bool includeRemoved = true);

    /// <summary>
    /// Throws DomainNotFoundException for an unknown or removed domain.
    /// </summary>
    Task<UserDomain> EnsureDomainById(string domainId);

    Task<Dictionary<string, UserDomain>> GetByIds(IReadOnlyCollection<string> domainIds, bool includeRemoved);

    Task<DomainAddress> EnsurePublicDomainAddress(UserDomain domain);

    Task<bool> IsRootDomainId(string domainId);

    /// <summary>
    /// The domain's tariff for the product; null when it has none (unpaid).
    /// </summary>
    Task<Tariff?> GetDomainTariff(UserDomain domain, TalkProduct product);
}

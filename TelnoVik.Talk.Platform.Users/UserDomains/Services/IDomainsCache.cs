using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Platform.UserDomains.Services;

public interface IDomainsCache
{
    /// <summary>
    /// Throws DomainNotFoundException for an unknown domain.
    /// </summary>
    Task<UserDomain> Get(string domainId);

    Task<string?> FindDomainIdByAddress(string address);

    Task Invalidate(string domainId);
}

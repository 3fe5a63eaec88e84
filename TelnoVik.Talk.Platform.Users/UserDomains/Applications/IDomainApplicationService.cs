using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;

namespace TelnoVik.Talk.Platform.UserDomains.Applications;

public interface IDomainApplicationService
{
    /// <summary>
    /// Removed and expired keys are returned too; the caller decides what they may do.
    /// </summary>
    Task<DomainApplication?> FindByToken(string domainId, string token);

    Task UpdateLastActivityDate(DomainApplication application);
}

public interface IPersonalAccessTokenService
{
    Task<PersonalAccessToken?> FindByToken(string domainId, string token);

    Task UpdateLastActivityDate(PersonalAccessToken token);
}

public class DomainApplicationSettings
{
    public const string SectionName = "DomainApplications";

    /// <summary>
    /// How long a key looked up by its token is kept in memory.
    /// </summary>
    public TimeSpan CacheExpiration { get; set; } = TimeSpan.FromMinutes(1);
}

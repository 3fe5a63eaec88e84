/*
 * Contract for a service bound to one feature type, which reads and writes per-user limit
 * definitions of that type.
 */
using TelnoVik.Talk.Users.FeatureLimits.Entities;

namespace TelnoVik.Talk.Users.FeatureLimits.Services;

public interface IUserFeatureLimitsService
{
    UserFeatureLimitType LimitType { get; }

    /// <summary>
    /// Returns null when the user has no record of this type or the stored definition is not a T.
    /// </summary>
    Task<T?> GetUserFeatureLimit<T>(string userId)
        where T : UserFeatureLimitDefinition;

    /// <summary>
    /// Result is keyed by user id.
    /// </summary>
    Task<IReadOnlyDictionary<string, T>> GetDomainUserFeatureLimits<T>(string domainId)
        where T : UserFeatureLimitDefinition;

    Task SetUserFeatureLimit<T>(string domainId, string userId, T featureLimitDefinition)
        where T : UserFeatureLimitDefinition;
}

/*
 * Resolves the limit service that handles a given feature type.
 */
using TelnoVik.Talk.Users.FeatureLimits.Entities;

namespace TelnoVik.Talk.Users.FeatureLimits.Services;

public interface IUserFeatureLimitsServiceProvider
{
    IUserFeatureLimitsService GetUserFeatureLimitService(UserFeatureLimitType userFeatureLimitType);
}

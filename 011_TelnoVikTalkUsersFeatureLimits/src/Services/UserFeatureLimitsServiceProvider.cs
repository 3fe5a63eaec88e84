/*
 * Picks, from all registered limit services, the one whose LimitType matches the request, and
 * fails loudly when none does.
 */
using TelnoVik.Talk.Users.FeatureLimits.Entities;

namespace TelnoVik.Talk.Users.FeatureLimits.Services;

public class UserFeatureLimitsServiceProvider : IUserFeatureLimitsServiceProvider
{
    private readonly IEnumerable<IUserFeatureLimitsService> _userFeatureLimitsServices;

    public UserFeatureLimitsServiceProvider(IEnumerable<IUserFeatureLimitsService> userFeatureLimitsServices)
    {
        _userFeatureLimitsServices = userFeatureLimitsServices;
    }

    public IUserFeatureLimitsService GetUserFeatureLimitService(UserFeatureLimitType userFeatureLimitType)
    {
        // If several services share a type, the first in enumeration order wins.
        var service = _userFeatureLimitsServices.FirstOrDefault(x => x.LimitType == userFeatureLimitType);
        // The message names the interface and the requested type.
        return service ?? throw new NotImplementedException($"Сервис {nameof(IUserFeatureLimitsService)} для персональной лицензии {userFeatureLimitType} не реализован");
    }
}

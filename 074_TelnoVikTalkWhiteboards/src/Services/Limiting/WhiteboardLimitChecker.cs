/*
 * Decides which whiteboard limit applies to a domain or to one user. The domain's license count is
 * checked first: an unlimited count means unlimited whiteboards for everyone. A positive count
 * makes holders of the per-user UnlimitedWhiteboards flag the licensed users. In every other case
 * the main Talk tariff decides through GetLimitByTariff.
 */
using TelnoVik.Talk.Platform.Billing.Common.Domain;
using TelnoVik.Talk.Platform.Billing.Tariffs.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Platform.Users.Exception;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.Users.FeatureLimits.Entities;
using TelnoVik.Talk.Users.FeatureLimits.Services;
using TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting;

public class WhiteboardLimitChecker : IWhiteboardLimitChecker
{
    public WhiteboardLimitChecker(IUserDomainsService userDomainsService, IUsersService usersService, IUserFeatureLimitsServiceProvider userFeatureLimitsServiceProvider)
    {
        _userDomainsService = userDomainsService;
        _usersService = usersService;
        _userFeatureLimitsService = userFeatureLimitsServiceProvider.GetUserFeatureLimitService(UserFeatureLimitType.Whiteboard);
    }

    public async Task<WhiteboardLimit> GetDomainWhiteboardsLimit(UserDomain domain)
    {
        if (domain.Features.Whiteboard.LicenseCount.IsUnlimited)
            return new UnlimitedWhiteboardsLimit();

        // A limit of zero or below means no license count is set, so the tariff decides.
        if (domain.Features.Whiteboard.LicenseCount.Limit > 0)
        {
            // Only users whose stored limit has UnlimitedWhiteboards set are passed on, together
            // with the domain's license count.
            var licensedUserIds = (await _userFeatureLimitsService.GetDomainUserFeatureLimits<WhiteboardsUserFeatureLimitDefinition>(domain.Id))
                                  .Where(u => u.Value.UnlimitedWhiteboards)
                                  .Select(u => u.Key);
            return new LicensedWhiteboardsLimit(domain.Features.Whiteboard.LicenseCount.Limit, licensedUserIds);
        }

        return await GetLimitByTariff(domain);
    }

    /// <summary>
    /// A user without the flag in a domain that has a license count is not refused outright but
    /// falls through to the tariff limit, just like a domain without licenses. userId may be null
    /// and is passed on as is.
    /// </summary>
    public async Task<WhiteboardLimit> GetUserWhiteboardsLimit(UserDomain domain, string? userId)
    {
        if (domain.Features.Whiteboard.LicenseCount.IsUnlimited)
            return new UnlimitedWhiteboardsLimit();

        if (domain.Features.Whiteboard.LicenseCount.Limit > 0)
        {
            var userFeatureLimit = await _userFeatureLimitsService.GetUserFeatureLimit<WhiteboardsUserFeatureLimitDefinition>(userId);
            if (userFeatureLimit != null && userFeatureLimit.UnlimitedWhiteboards)
                return new UnlimitedWhiteboardsLimit();
        }

        return await GetLimitByTariff(domain);
    }

    /// <summary>
    /// The limit in the user's own domain.
    /// </summary>
    public async Task<WhiteboardLimit> GetUserWhiteboardsLimit(string userId)
    {
        // Throws UserNotFoundException for an unknown id, then resolves the user's own domain
        // before applying the same rules.
        var user = await _usersService.GetById(userId) ?? throw new UserNotFoundException(userId);
        return await GetUserWhiteboardsLimit(await _userDomainsService.EnsureDomainById(user.DomainId), userId);
    }

    private async Task<WhiteboardLimit> GetLimitByTariff(UserDomain domain)
    {
        var mainTariff = await _userDomainsService.GetDomainTariff(domain, TalkProduct.Talk);
        // A domain without a main tariff passes a null NamedId into GetTariffType.
        var tariffType = TariffName.GetTariffType(mainTariff?.NamedId);

        switch (tariffType)
        {
        case BillingTariffType.Free:
        case BillingTariffType.Enterprise:
            return new SingleWhiteboardLimit();
        case BillingTariffType.Standard:
            return new UnlimitedWhiteboardsLimit();
        case BillingTariffType.PendingOverdue: // Тестовый период еще идет, но мы через пару дней его переводим в Legacy
        case BillingTariffType.Legacy:
            // Тестовый период перевели на Legacy, нужно блокировать после его истечения
            return new BlockedWhiteboardsLimit();
        // Any tariff type not listed above throws instead of defaulting to a limit.
        default:
            throw new ArgumentOutOfRangeException(nameof(tariffType), tariffType, null);
        }
    }

    private readonly IUserDomainsService _userDomainsService;
    private readonly IUsersService _usersService;
    private readonly IUserFeatureLimitsService _userFeatureLimitsService;
}

/*
 * Takes the unlimited-whiteboards license away from users by clearing UnlimitedWhiteboards in
 * their whiteboard feature limit and saving it back. Both public methods end in
 * RevokeUserLicenseInternal. The bulk method loads every limit in the domain once and filters by
 * the requested ids, while the single method loads one user's limit and revokes it only when it is
 * currently set. Blocking of whiteboards is not done here.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.Users.FeatureLimits.Entities;
using TelnoVik.Talk.Users.FeatureLimits.Services;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting;

public class WhiteboardLicenseRevoker : IWhiteboardLicenseRevoker
{
    public WhiteboardLicenseRevoker(IUserFeatureLimitsServiceProvider userFeatureLimitsServiceProvider, ILogger<WhiteboardLicenseRevoker> logger)
    {
        _logger = logger;
        _userFeatureLimitsService = userFeatureLimitsServiceProvider.GetUserFeatureLimitService(UserFeatureLimitType.Whiteboard);
    }

    public async Task RevokeUsersLicense(string domainId, IEnumerable<string> userIds)
    {
        // Requested ids that have no stored limit in the domain are skipped silently. Duplicate
        // ids collapse in the set, so each user is written once. Unlike the single-user path, the
        // flag is not checked first, so users already without the license are still saved again.
        var domainUsersFeatureLimits = await _userFeatureLimitsService.GetDomainUserFeatureLimits<WhiteboardsUserFeatureLimitDefinition>(domainId);
        var userIdsSet = new HashSet<string>(userIds);
        foreach (var (userId, userFeatureLimit) in domainUsersFeatureLimits)
        {
            if (userIdsSet.Contains(userId))
            {
                await RevokeUserLicenseInternal(domainId, userId, userFeatureLimit);
            }
        }
    }

    public async Task RevokeUserLicense(string domainId, string userId)
    {
        var whiteboardLimit = await _userFeatureLimitsService.GetUserFeatureLimit<WhiteboardsUserFeatureLimitDefinition>(userId);
        if (whiteboardLimit != null && whiteboardLimit.UnlimitedWhiteboards)
        {
            await RevokeUserLicenseInternal(domainId, userId, whiteboardLimit);
        }
    }

    private async Task RevokeUserLicenseInternal(string domainId, string userId, WhiteboardsUserFeatureLimitDefinition userFeatureLimit)
    {
        // The loaded definition is changed in place and saved whole, so any other settings it
        // carries are written back unchanged.
        userFeatureLimit.UnlimitedWhiteboards = false;
        await _userFeatureLimitsService.SetUserFeatureLimit<WhiteboardsUserFeatureLimitDefinition>(domainId, userId, userFeatureLimit);

        // The scope attaches domainId and userId to the log entry instead of putting them into the
        // message text.
        using (LogContextScope.Create(
                   ("domainId", domainId),
                   ("userId", userId)))
        {
            _logger.LogInformation("Изъята лицензия Досок у пользователя");
        }
    }

    private readonly ILogger<WhiteboardLicenseRevoker> _logger;
    private readonly IUserFeatureLimitsService _userFeatureLimitsService;
}

/*
 * Ties the shared user feature limits service to whiteboards: all storage and lookup come from
 * UserFeatureLimitsService, and this class only reports the Whiteboard limit type.
 */
using MongoDB.Driver;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Users.FeatureLimits.Entities;
using TelnoVik.Talk.Users.FeatureLimits.Services;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting;

public class WhiteboardFeatureLimitService : UserFeatureLimitsService
{
    public WhiteboardFeatureLimitService(IExtendedRepository<UserFeatureLimit> userFeatureLimitsRepo)
        : base(userFeatureLimitsRepo)
    {
    }

    public override UserFeatureLimitType LimitType => UserFeatureLimitType.Whiteboard;
}

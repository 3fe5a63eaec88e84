/*
 * Feature kinds that can carry a per-user limit.
 */
namespace TelnoVik.Talk.Users.FeatureLimits.Entities;

public enum UserFeatureLimitType
{
    Whiteboard = 1,
}

/*
 * Abstract base for per-feature limit settings, tagged by feature type.
 */
namespace TelnoVik.Talk.Users.FeatureLimits.Entities;

public abstract class UserFeatureLimitDefinition
{
    public abstract UserFeatureLimitType Type { get; protected set; }
}

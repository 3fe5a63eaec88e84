/*
 * Whiteboard limit settings; Type is preset to Whiteboard at construction.
 */
namespace TelnoVik.Talk.Users.FeatureLimits.Entities;

public class WhiteboardsUserFeatureLimitDefinition : UserFeatureLimitDefinition
{
    public override UserFeatureLimitType Type { get; protected set; } = UserFeatureLimitType.Whiteboard;

    public bool UnlimitedWhiteboards { get; set; }
}

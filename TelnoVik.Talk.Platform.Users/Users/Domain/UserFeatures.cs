/*
 * Per-user feature flags, holding whether a whiteboard license is granted.
 */
namespace TelnoVik.Talk.Platform.Users.Domain;

public class UserFeatures
{
    public bool WhiteboardLicense { get; set; }
}

/*
 * The two string values used for locks: "self" and "deep".
 */
namespace TelnoVik.Talk.Whiteboards.Constants;

public class WhiteboardLockConstants
{
    public const string Self = "self";
    public const string Deep = "deep";
}

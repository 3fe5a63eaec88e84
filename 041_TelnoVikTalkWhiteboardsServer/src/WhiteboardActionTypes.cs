/*
 * Defines the action names used as message types for board open, close, update and info messages
 * and for member notifications.
 */
namespace TelnoVik.Talk.Whiteboards.Server;

public static class WhiteboardActionTypes
{
    public const string Open = "board_open";
    public const string Close = "board_close";
    public const string Update = "board_update";
    public const string Info = "board_info";
    public const string NewMember = "new_member";
    public const string Members = "members";
}

/*
 * ToTalkUser casts platform statuses to TalkUserStatus by numeric value, so reordering these
 * members changes the mapping.
 */
namespace TelnoVik.Talk.Users.Api.Enums;

public enum TalkUserStatus
{
    None,
    Online,
    Away,
    Dnd,
}

public enum TalkUserType
{
    User,
    Guest,
    Bot,
    Kiosk,
}

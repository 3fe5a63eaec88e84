/*
 * Kinds of chat participant, numbered 1 to 4; zero has no named member.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Chat;

public enum ChatUserType
{
    User = 1,
    Anonymous = 2,
    Bot = 3,
    Guest = 4
}

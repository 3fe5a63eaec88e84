/*
 * Kinds of chat DLP event, numbered 1 to 6; each maps by name to the domain enum.
 */
namespace TelnoVik.Talk.Dlp.Common.Models;

public enum ChatDlpEventType
{
    EntityCreated = 1,
    InviteSent = 2,
    UserJoined = 3,
    FileSent = 4,
    MessageSent = 5,
    UserLeft = 6,
}

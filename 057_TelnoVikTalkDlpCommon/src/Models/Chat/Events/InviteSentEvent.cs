/*
 * Chat event for an invitation. It records the chat entity, the user who sent the invite and the
 * invited user.
 */
using TelnoVik.Talk.Dlp.Common.Attributes;

namespace TelnoVik.Talk.Dlp.Common.Models.Chat.Events;

[HasIcapHeaders]
public class InviteSentEvent : ChatDlpEventBase
{
    public override ChatDlpEventType ChatEventType => ChatDlpEventType.InviteSent;

    public ChatEntity ChatEntity { get; init; } = null!;

    public ChatUser Creator { get; init; } = null!;

    public ChatUser InvitedUser { get; init; } = null!;
}

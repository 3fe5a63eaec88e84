/*
 * Chat DLP event for a user leaving a chat entity. It is marked with HasIcapHeaders, its type is
 * fixed to UserLeft, and its entity and user are set only at initialization.
 */
using TelnoVik.Talk.Dlp.Common.Attributes;
using TelnoVik.Talk.Dlp.Common.Models.Chat;

namespace TelnoVik.Talk.Dlp.Common.Models.Chat.Events;

[HasIcapHeaders]
public class UserLeftEvent : ChatDlpEventBase
{
    public override ChatDlpEventType ChatEventType => ChatDlpEventType.UserLeft;
    public ChatEntity ChatEntity { get; init; }
    public ExtendedChatUser User { get; init; }
}

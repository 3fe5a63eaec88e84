/*
 * Chat event for a sent text message; the text itself carries no header tag.
 */
using TelnoVik.Talk.Dlp.Common.Attributes;

namespace TelnoVik.Talk.Dlp.Common.Models.Chat.Events;

[HasIcapHeaders]
public class MessageSentEvent : MessageDlpEvent
{
    public override ChatDlpEventType ChatEventType => ChatDlpEventType.MessageSent;

    public string? TextContent { get; init; }
}

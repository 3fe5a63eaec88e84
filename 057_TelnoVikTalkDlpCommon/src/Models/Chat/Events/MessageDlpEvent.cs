/*
 * Abstract base for chat message events. It holds the message, reply and thread ids as
 * header-tagged properties, plus the entity and sender.
 */
using TelnoVik.Talk.Dlp.Common.Attributes;

namespace TelnoVik.Talk.Dlp.Common.Models.Chat.Events;

public abstract class MessageDlpEvent : ChatDlpEventBase
{
    public ChatEntity ChatEntity { get; init; } = null!;

    [IcapHeader("X-Message-Id")]
    public string MessageId { get; init; } = null!;

    [IcapHeader("X-Reply-Message-Id")]
    public string? ReplyMessageId { get; init; }

    [IcapHeader("X-Thread-Id")]
    public string? ThreadId { get; init; }

    public ExtendedChatUser Sender { get; init; } = null!;
}

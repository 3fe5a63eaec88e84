/*
 * Base for chat events. It registers JSON type discriminators for the six chat event classes and
 * derives EventType from ChatEventType.
 */
using System.Text.Json.Serialization;

using TelnoVik.Talk.Dlp.Common.Models.Chat.Events;

namespace TelnoVik.Talk.Dlp.Common.Models;

[JsonDerivedType(typeof(EntityCreatedEvent), "EntityCreated")]
[JsonDerivedType(typeof(FileSentEvent), "FileSent")]
[JsonDerivedType(typeof(MessageSentEvent), "MessageSent")]
[JsonDerivedType(typeof(InviteSentEvent), "InviteSent")]
[JsonDerivedType(typeof(UserJoinedEvent), "UserJoined")]
[JsonDerivedType(typeof(UserLeftEvent), "UserLeft")]
public abstract class ChatDlpEventBase : DlpEventBase
{
    public abstract ChatDlpEventType ChatEventType { get; }
    /// <summary>
    /// Enum ToString yields the member name, so ChatDlpEventType.MessageSent gives "MessageSent",
    /// the same string as its discriminator.
    /// </summary>
    public override string EventType => ChatEventType.ToString();
}

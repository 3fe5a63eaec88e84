/*
 * Chat event raised when a chat entity is created. It carries the entity, its creator with session
 * details, and the initial members.
 */
using System.Text.Json.Serialization;

using TelnoVik.Talk.Dlp.Common.Attributes;

namespace TelnoVik.Talk.Dlp.Common.Models.Chat.Events;

[HasIcapHeaders]
public class EntityCreatedEvent : ChatDlpEventBase
{
    public override ChatDlpEventType ChatEventType => ChatDlpEventType.EntityCreated;

    public string? Description { get; init; }

    public ChatEntity ChatEntity { get; init; } = null!;

    public ExtendedChatUser Creator { get; init; } = null!;

    /// <summary>
    /// Members stays null, not an empty array, when it is not set.
    /// </summary>
    public ChatUser[] Members { get; init; } = null!;
}

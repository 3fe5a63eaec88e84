/*
 * Payloads for chat message changes: one for a new message, carrying what a consumer needs to show
 * it, including sender, attachments, poll and reply, and one for a status change that carries only
 * ids and the new status.
 */
using TelnoVik.Talk.Chat.Entities;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Chat.Events;

public class ChatNewMessageEvent
{
    public string DomainId { get; set; } = null!;
    public string ChannelId { get; set; } = null!;
    public string MessageId { get; set; } = null!;
    public string? Text { get; set; }
    public ChatTransferableUserInfo CreatedBy { get; set; } = null!;
    /// <summary>
    /// The same ChatFileAttachment type that the stored message uses.
    /// </summary>
    public ChatFileAttachment[]? Attachment { get; set; }
    public ChatPollAttachment? Poll { get; set; }
    /// <summary>
    /// The message replied to, with the sender as a copied profile rather than a UserInfo.
    /// </summary>
    public ChatEventReplayInfo? ReplyBy { get; set; }
    public string? ParentId { get; set; }
    public bool IsTrustedAnswer { get; set; }
    public ChatMessageStatus Status { get; set; }
    public int RepliesCount { get; set; }
    public DateTime Timestamp { get; set; }
}

/// <summary>
/// Carries only the new status; text and attachments are not part of this event.
/// </summary>
public class ChatUpdatedMessageEvent
{
    public string DomainId { get; set; } = null!;
    public string ChannelId { get; set; } = null!;
    public string MessageId { get; set; } = null!;
    public ChatMessageStatus Status { get; set; }
    public DateTime Timestamp { get; set; }
}

/// <summary>
/// The message replied to, as an event carries it.
/// </summary>
public class ChatEventReplayInfo
{
    public string ClientId { get; set; } = null!;
    public string? Text { get; set; }
    public ChatTransferableUserInfo CreatedBy { get; set; } = null!;
}

/// <summary>
/// The sender's profile copied into an event, so consumers need no user lookup.
/// </summary>
public class ChatTransferableUserInfo
{
    public string? Key { get; set; }
    public string? AnonymousId { get; set; }
    public string? AnonymousName { get; set; }
    /// <summary>
    /// Guests have no Key, as ChatChannelParticipant.IsAnonymous treats a participant without a
    /// UserId.
    /// </summary>
    public bool IsAnonymous => Key == null;
    public string? Email { get; set; }
    public string? Firstname { get; set; }
    public string? Surname { get; set; }
    public string? Patronymic { get; set; }
    public string? Post { get; set; }
    public string? AvatarUrl { get; set; }
    public string? ProfileUrl { get; set; }
    public string? MobilePhone { get; set; }
    public string? InnerPhone { get; set; }
    public bool Disabled { get; set; }
    public bool DeletedBySelf { get; set; }
    /// <summary>
    /// UserStatus comes from the platform users domain.
    /// </summary>
    public UserStatus Status { get; set; }
}

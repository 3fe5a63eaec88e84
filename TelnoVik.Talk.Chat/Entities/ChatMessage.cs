/*
 * The stored shape of a chat message and the parts it embeds: a copy of the message replied to,
 * file attachments, poll data, and the status and sort enums. Messages are kept in the
 * chatMessages collection under a string ObjectId key.
 */
using Backyard.Data;
using TelnoVik.Talk.Common.Data.Media;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Chat.Entities;

/// <summary>
/// A message of a channel; ClientId is the id the client gave it and the API shows.
/// </summary>
public class ChatMessage : IHasPrimaryKey<string>
{
    /// <summary>
    /// Starts empty; ChatMessageMap's StringObjectIdGenerator treats an empty string as no id and
    /// fills one in on insert.
    /// </summary>
    public string Id { get; set; } = string.Empty;
    public string DomainId { get; set; } = null!;
    public string ChannelId { get; set; } = null!;
    public string ClientId { get; set; } = null!;
    public string? Text { get; set; }
    public UserInfo CreatedBy { get; set; } = null!;
    public DateTime Created { get; set; }
    public ChatMessageReplyInfo? ReplyOn { get; set; }
    /// <summary>
    /// Computed from ReplyOn and has no setter.
    /// </summary>
    public bool HasReply => ReplyOn != null;
    public ChatFileAttachment[]? Files { get; set; }
    public string? PollId { get; set; }
    public string? ParentId { get; set; }
    public bool IsTrustedAnswer { get; set; }
    public ChatMessageStatus Status { get; set; }
    /// <summary>
    /// One of the two fields that ChatMessageSortField offers for ordering.
    /// </summary>
    public int RepliesCount { get; set; }
    public Dictionary<string, int>? ReactionCounts { get; set; }
    /// <summary>
    /// Read together with RemovedDate; a reply's copy of a removed message hides its text through
    /// ChatMessageReplyInfo.GetText.
    /// </summary>
    public bool Removed { get; set; }
    public DateTime? RemovedDate { get; set; }
}

/// <summary>
/// A copy of the replied-to message kept inside the reply, so a quote can be shown from this
/// message alone.
/// </summary>
public class ChatMessageReplyInfo
{
    public string ClientId { get; set; } = null!;
    public UserInfo CreatedBy { get; set; } = null!;
    public string? Text { get; set; }
    public bool Removed { get; set; }

    /// <summary>
    /// A removed message is quoted without its text.
    /// </summary>
    public string? GetText() => Removed ? null : Text;
}

public class ChatFileAttachment
{
    public string? FileId { get; set; }
    public string? FileName { get; set; }
    public string? ContentType { get; set; }
    public long Size { get; set; }
    /// <summary>
    /// MediaSize comes from the common media data.
    /// </summary>
    public MediaSize? MediaMetaData { get; set; }
}

/// <summary>
/// A poll as ChatNewMessageEvent.Poll carries it; the stored message keeps only PollId.
/// </summary>
public class ChatPollAttachment
{
    public string Id { get; set; } = null!;
    public string Title { get; set; } = null!;
    public bool IsAnonymous { get; set; }
    public bool IsMultiSelection { get; set; }
    public bool IsRevoteDisabled { get; set; }
    public DateTime Created { get; set; }
    public int VotesCount { get; set; }
    public ChatPollAttachmentOption[] Options { get; set; } = [];
    public bool IsCompleted { get; set; }
    public bool IsPublished { get; set; }
    public DateTime? PublishDate { get; set; }
}

public class ChatPollAttachmentOption
{
    public string Id { get; set; } = null!;
    public string Text { get; set; } = null!;
    public int Order { get; set; }
    public bool IsCorrectAnswer { get; set; }
    public int VotesCount { get; set; }
    public bool IsChosenByUser { get; set; }
}

/// <summary>
/// The lifecycle of a message as ChatMessage.Status and the events carry it.
/// </summary>
public enum ChatMessageStatus
{
    New,
    Answered,
    Closed
}

/// <summary>
/// Each value names a ChatMessage property of the same name.
/// </summary>
public enum ChatMessageSortField
{
    Created,
    RepliesCount
}

/*
 * Message as returned to clients: text, channel, optional parent, status, author, reply target,
 * removal details, file and poll attachments, and reaction data. Every reference-typed member is
 * nullable, so readers must allow any of them to be absent.
 */
using System;
using System.Collections.Generic;

using TelnoVik.Talk.Chat.Entities;
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatMessage
{
    public string? Id { get; set; }

    public string? Text { get; set; }

    public string? ChannelId { get; set; }

    public string? ParentId { get; set; }

    public bool IsTrustedAnswer { get; set; }

    public ChatMessageStatus Status { get; set; }

    public int RepliesCount { get; set; }

    public DateTime Created { get; set; }

    public TalkUserRef? CreatedBy { get; set; }

    public TalkChatReplyInfo? ReplyOn { get; set; }

    public TalkChatRemoveInfo? RemoveInfo { get; set; }

    public ChatFileAttachment[]? Files { get; set; }

    public TalkChatPollAttachment? Poll { get; set; }

    /// <summary>
    /// Maps each reaction string to how many times it was used on the message.
    /// </summary>
    public Dictionary<string, int>? ReactionCounts { get; set; }

    public IList<string>? UserUsedReactions { get; set; }
}

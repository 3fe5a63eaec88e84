/*
 * Poll attached to a message, with its settings, author, vote total, options and publication
 * state. Id and Title are required members, so any object initializer must set both or the code
 * does not compile.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatPollAttachment
{
    public required string Id { get; set; }
    public required string Title { get; set; }
    public bool IsAnonymous { get; set; }
    public bool IsMultiSelection { get; set; }
    public bool IsRevoteDisabled { get; set; }
    public DateTime Created { get; set; }
    public TalkUserRef? CreatedBy { get; set; }
    public int VotesCount { get; set; }
    /// <summary>
    /// Options is init-only, so the array reference is fixed once the object is built.
    /// </summary>
    public TalkChatPollAttachmentOption[]? Options { get; [UsedImplicitly] init; }
    public bool IsCompleted { get; set; }
    public bool IsPublished { get; set; }
    public DateTime? PublishDate { get; set; }
}

/*
 * Poll aggregate holding a room's question, its options and its lifecycle flags. Construction goes
 * through Create, which checks required values; the private parameterless constructor serves BSON
 * deserialization. State then changes through MarkAsPublished, MarkAsCompleted, MarkAsRemoved and
 * UpdateWith. Removal only sets flags on the object. Only IsDraft is stored; IsPublished is
 * derived from it.
 */
using System;
using System.Linq;

using Backyard.Data;

using JetBrains.Annotations;

using MongoDB.Bson.Serialization.Attributes;

using TelnoVik.Talk.Common.Attributes;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Polls.Models;

public class Poll : IHasPrimaryKey<string>
{
    [UsedAsBsonConstructor]
    private Poll()
    {
    }

    /// <summary>
    /// With isPublished false, the poll starts as a draft: IsDraft is true, PublishDate is null and
    /// IsPublished reads false. Created and PublishDate come from two separate UtcNow reads and can
    /// differ slightly.
    /// </summary>
    internal Poll(string id, string domainId, string roomName, string title, bool isAnonymous, bool isMultiSelection, bool isRevoteDisabled, UserInfo createdBy, PollOption[] options, bool isPublished = true)
    {
        Title = title;
        RoomName = roomName;
        Created = DateTime.UtcNow;
        CreatedBy = createdBy;
        Options = options;

        Id = id;
        DomainId = domainId;
        IsAnonymous = isAnonymous;
        IsMultiSelection = isMultiSelection;
        IsRevoteDisabled = isRevoteDisabled;
        IsDraft = !isPublished;
        PublishDate = isPublished ? DateTime.UtcNow : null;
    }

    public string Title { get; set; }
    public bool IsAnonymous { get; set; }
    public bool IsMultiSelection { get; set; }
    public bool IsRevoteDisabled { get; set; }
    public string RoomName { get; private set; }
    public string DomainId { get; private set; }
    public DateTime Created { get; private set; }
    public UserInfo CreatedBy { get; private set; }
    public bool IsRemoved { get; private set; }
    public DateTime? Removed { get; private set; }
    public PollOption[] Options { get; set; }
    public UserInfo RemovedBy { get; private set; }
    public bool IsCompleted { get; private set; }

    /// <summary>
    /// Computed from IsDraft and not persisted, so the two cannot disagree.
    /// </summary>
    [BsonIgnore]
    public bool IsPublished => !IsDraft;

    public bool IsDraft { get; private set; }
    public DateTime? PublishDate { get; internal set; }
    public string Id { get; private set; }

    /// <summary>
    /// A poll counts as a quiz once any option is flagged correct; null Options yields false.
    /// </summary>
    public bool IsQuiz() => Options?.Any(x => x.IsCorrectAnswer) ?? false;
    /// <summary>
    /// An unknown optionId or null Options returns false rather than throwing.
    /// </summary>
    public bool IsCorrectAnswer(string optionId) => Options?.FirstOrDefault(x => x.Id == optionId)?.IsCorrectAnswer ?? false;

    public void MarkAsRemoved(UserInfo removedBy)
    {
        IsRemoved = true;
        Removed = DateTime.UtcNow;
        RemovedBy = removedBy;
    }

    public void MarkAsCompleted() => IsCompleted = true;

    /// <summary>
    /// UTC here, as the constructor stores for the same field.
    /// </summary>
    public void MarkAsPublished()
    {
        // Calling this again on a poll that is already published moves PublishDate to the later
        // time.
        IsDraft = false;
        PublishDate = DateTime.UtcNow;
    }

    /// <summary>
    /// Copies only the editable content; room, domain, creator, and the publish, complete and
    /// remove state stay as they were. Options takes the other poll's array reference, not a copy.
    /// </summary>
    public void UpdateWith(Poll updatedPoll)
    {
        Title = updatedPoll.Title;
        IsAnonymous = updatedPoll.IsAnonymous;
        IsMultiSelection = updatedPoll.IsMultiSelection;
        IsRevoteDisabled = updatedPoll.IsRevoteDisabled;
        Options = updatedPoll.Options;
    }

    [PublicAPI]
    public static Poll Create(string id, string domainId, string roomName, string title, bool isAnonymous, bool isMultiSelection, bool isRevoteDisabled, UserInfo createdBy, PollOption[] options, bool isPublished = true)
    {
        // Only title, id, roomName and createdBy are checked here, and any failure throws a bare
        // ArgumentException without naming the parameter.
        if (string.IsNullOrWhiteSpace(title) || string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(roomName) || createdBy == null)
            throw new ArgumentException();

        return new Poll(id, domainId, roomName, title, isAnonymous, isMultiSelection, isRevoteDisabled, createdBy, options, isPublished);
    }
}

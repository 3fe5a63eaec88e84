/*
 * Describes a whole poll with its settings flags, options, author and totals.
 */
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Polls.Api.Models;

public class TalkPoll
{
    public string                Id                 { get; set; }
    public string                Title              { get; set; }
    public bool                  IsAnonymous        { get; set; }
    public bool                  IsMultiSelection   { get; set; }
    public bool                  IsRevoteDisabled   { get; set; }
    public bool                  IsCompleted        { get; set; }
    public bool                  IsPublished        { get; set; }
    /// <summary>
    /// Nullable, so a poll can have no publish date.
    /// </summary>
    public DateTime?             PublishDate        { get; set; }
    public DateTime              Created            { get; set; }
    public TalkUserRef           CreatedBy          { get; set; }
    public TalkPollOption[]      Options            { get; set; }
    /// <summary>
    /// Votes on the poll as a whole, while each option keeps its own VotesCount.
    /// </summary>
    public int                   VotesCount         { get; set; }
}

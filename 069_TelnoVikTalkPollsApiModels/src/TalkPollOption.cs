/*
 * One answer choice of a poll, used in create requests and carrying vote counts and voters.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Polls.Api.Models;

public class TalkPollOption
{
    public string        Id               {get;set;}
    [Required]
    [StringLength(1024)]
    public string        Text             { get; set; }
    public int           Order            { get; set; }
    /// <summary>
    /// Marking any option correct makes the poll a quiz in PollCreateUpdateRequest.
    /// </summary>
    public bool          IsCorrectAnswer  { get; set; }
    /// <summary>
    /// Never ignored, so the count is written even when it is zero.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public int           VotesCount       { get; set; }
    public TalkUserRef[] VotedUsers       { get; set; }
    public bool          IsChosenByUser   { get; set; }
}

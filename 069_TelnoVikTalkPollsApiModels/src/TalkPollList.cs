/*
 * Wraps an array of polls in a single object.
 */
namespace TelnoVik.Talk.Polls.Api.Models;

public class TalkPollList
{
    public TalkPoll[] Polls { get; set; }
}

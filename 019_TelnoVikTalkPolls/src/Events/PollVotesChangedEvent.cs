/*
 * Poll event naming a poll whose set of votes changed.
 */
namespace TelnoVik.Talk.Polls.Events;

public class PollVotesChangedEvent : IPollEvent
{
    public string PollId { get; set; }
    public string DomainId { get; set; }
    public string RoomName { get; set; }
}

/*
 * Poll event for a vote, carrying the poll id and a SessionId.
 */
namespace TelnoVik.Talk.Polls.Events;

public class PollVotedEvent : IPollEvent
{
    public string DomainId { get; set; }
    public string PollId { get; set; }
    public string RoomName { get; set; }
    public string SessionId { get; set; }
}

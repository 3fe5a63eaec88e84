/*
 * Poll event naming the completed poll by id within its domain and room.
 */
namespace TelnoVik.Talk.Polls.Events;

public class PollCompletedEvent : IPollEvent
{
    public string DomainId { get; set; }
    public string RoomName { get; set; }
    public string PollId { get; set; }
}

/*
 * Poll event naming the poll that became published, by id, within its domain and room.
 */
namespace TelnoVik.Talk.Polls.Events;

public class PollPublishedEvent : IPollEvent
{
    public string DomainId { get; set; }
    public string RoomName { get; set; }
    public string PollId { get; set; }
}

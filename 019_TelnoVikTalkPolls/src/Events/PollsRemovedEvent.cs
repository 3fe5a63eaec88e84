/*
 * Room-wide poll event that carries no poll id, only the domain and room.
 */
namespace TelnoVik.Talk.Polls.Events;

public class PollsRemovedEvent : IPollEvent
{
    public string DomainId { get; set; }
    public string RoomName { get; set; }
}

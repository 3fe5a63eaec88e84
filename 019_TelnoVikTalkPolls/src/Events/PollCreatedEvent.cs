/*
 * Poll event with the new poll's id plus its ShowInOverlay and IsPublished flags.
 */
namespace TelnoVik.Talk.Polls.Events;

public class PollCreatedEvent : IPollEvent
{
    public string PollId { get; set; }
    public string DomainId { get; set; }
    public string RoomName { get; set; }
    public bool ShowInOverlay { get; set; }
    public bool IsPublished { get; set; }
}

/*
 * Poll event naming a changed poll, plus a Timestamp value set by whoever sends it.
 */
using System;

namespace TelnoVik.Talk.Polls.Events;

public class PollUpdatedEvent : IPollEvent
{
    public string DomainId { get; set; }
    public string RoomName { get; set; }
    public string PollId { get; set; }
    public DateTime Timestamp { get; set; }
}

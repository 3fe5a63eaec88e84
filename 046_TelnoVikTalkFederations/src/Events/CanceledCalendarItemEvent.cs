/*
 * Message sent when a calendar item is cancelled, naming the target federation keys, the item's
 * external id, its organizer and its subject.
 */
using TelnoVik.Talk.Federations.Calendar.Events;

namespace TelnoVik.Talk.Federations.Events;

public class CanceledCalendarItemEvent
{
    public string? DomainId { get; set; }

    public string[]? FederationKeys { get; set; }

    public string? ExternalId { get; set; }

    public ChangedCalendarItemAttendee? Organizer { get; set; }

    public string? Subject { get; set; }
}

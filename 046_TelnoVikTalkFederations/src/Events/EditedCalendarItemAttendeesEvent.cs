/*
 * Message for an attendee change on a calendar item. It carries two key arrays, FederationKeys and
 * NewFederationKeys, together with the item.
 */
using TelnoVik.Talk.Federations.Calendar.Events;

namespace TelnoVik.Talk.Federations.Events;

public class EditedCalendarItemAttendeesEvent
{
    public string? DomainId { get; set; }
    public string[]? FederationKeys { get; set; }

    public string[]? NewFederationKeys { get; set; }

    public ChangedCalendarItem? CalendarEvent { get; set; }
}

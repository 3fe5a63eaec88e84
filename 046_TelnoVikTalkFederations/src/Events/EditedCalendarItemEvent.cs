/*
 * Message for an edited calendar item, addressed to the listed federation keys of a domain.
 */
using TelnoVik.Talk.Federations.Calendar.Events;

namespace TelnoVik.Talk.Federations.Events;

public class EditedCalendarItemEvent
{
    public string? DomainId { get; set; }
    public string[]? FederationKeys { get; set; }
    public ChangedCalendarItem? CalendarEvent { get; set; }
}

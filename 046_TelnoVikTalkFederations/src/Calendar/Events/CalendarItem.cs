/*
 * Carries the data of one changed calendar event and its attendees. It holds the timing with a
 * time zone string, the subject, description and room, an external id with its source, an optional
 * recurrence, an optional meeting URL, and an organizer plus required and optional attendee lists.
 * Each attendee holds a type and several optional ways to identify it. The JetBrains
 * UsedImplicitly marks make code analysis treat every member as used, even though no shown code
 * reads or writes them.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.Talk.Federations.Calendar.Events
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class ChangedCalendarItem
    {
        public string Id { [UsedImplicitly] get; [UsedImplicitly] set; }
        public DateTime Start { [UsedImplicitly] get; [UsedImplicitly] set; }
        public DateTime End { [UsedImplicitly] get; [UsedImplicitly] set; }
        public string Timezone { [UsedImplicitly] get; [UsedImplicitly] set; }

        public string Subject { [UsedImplicitly] get; [UsedImplicitly] set; }
        public string Description { [UsedImplicitly] get; [UsedImplicitly] set; }
        public string RoomName { [UsedImplicitly] get; [UsedImplicitly] set; }

        public string ExternalId { [UsedImplicitly] get; [UsedImplicitly] set; }
        public string Source { [UsedImplicitly] get; [UsedImplicitly] set; }

        /// <summary>
        /// IsRecurring and Recurrence are set separately, and nothing here keeps them in step.
        /// </summary>
        public bool IsRecurring { [UsedImplicitly] get; [UsedImplicitly] set; }
        public Recurrence.CalendarRecurrence? Recurrence { [UsedImplicitly] get; [UsedImplicitly] set; }

        public string? CustomMeetingUrl { [UsedImplicitly] get; [UsedImplicitly] set; }

        public ChangedCalendarItemAttendee? Organizer { [UsedImplicitly] get; [UsedImplicitly] set; }
        /// <summary>
        /// Both attendee arrays start as empty arrays, so a new instance reports zero attendees
        /// rather than null.
        /// </summary>
        public ChangedCalendarItemAttendee[] RequiredAttendees { [UsedImplicitly] get; [UsedImplicitly] set; } = Array.Empty<ChangedCalendarItemAttendee>();
        public ChangedCalendarItemAttendee[] OptionalAttendees { [UsedImplicitly] get; [UsedImplicitly] set; } = Array.Empty<ChangedCalendarItemAttendee>();
    }

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class ChangedCalendarItemAttendee
    {
        public CalendarItemAttendeeType Type { [UsedImplicitly] get; [UsedImplicitly] set; }

        /// <summary>
        /// All four identifying fields are nullable, and nothing here ties which one is filled to
        /// Type.
        /// </summary>
        public string? Key { [UsedImplicitly] get; [UsedImplicitly] set; }
        public string? Mailbox { [UsedImplicitly] get; [UsedImplicitly] set; }
        public FederationAttendee? FederationUser { [UsedImplicitly] get; [UsedImplicitly] set; }
        public UserAttendee? User { [UsedImplicitly] get; [UsedImplicitly] set; }
    }

    /// <summary>
    /// The values start at 1, so an unset value (0) matches no member.
    /// </summary>
    public enum CalendarItemAttendeeType
    {
        User = 1,
        Group = 2,
        Person = 3,
        FederationUser = 4
    }
}

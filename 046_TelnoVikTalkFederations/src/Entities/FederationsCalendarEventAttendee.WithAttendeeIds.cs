/*
 * Links one calendar event in a domain to its primary user attendee, a master event id and its
 * federation attendee ids. The id array starts null because it has no initializer.
 */
using JetBrains.Annotations;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.Federations.Entities
{
    [UsedImplicitly]
    public class FederationsCalendarEventAttendee
    {
        [UsedImplicitly]
        public string DomainId { get; set; }

        [UsedImplicitly]
        public string CommonEventId { get; set; }

        [UsedImplicitly]
        public string PrimaryUserAttendeeId { get; set; }

        [UsedImplicitly]
        public string MasterCommonEventId { get; set; }

        [UsedImplicitly]
        public string[] FederationAttendeesIds { get; set; }
    }
}

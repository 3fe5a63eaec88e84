/*
 * Declares async operations that read, create or update, reset and remove federation attendee
 * records. Records are keyed by domain id and common event id, or grouped by master event id.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IFederationCalendarEventAttendeeService
    {
        Task<FederationsCalendarEventAttendee> Get(string domainId, string commonEventId);
        /// <summary>
        /// The annotations require a non-null array with no null items.
        /// </summary>
        Task<FederationsCalendarEventAttendee[]> Get(string domainId, [NotNull, ItemNotNull] string[] commonEventId);
        Task<FederationsCalendarEventAttendee[]> GetByMasterCommonEventId(string domainId, string masterCommonEventId);

        Task<FederationsCalendarEventAttendee> CreateOrUpdate(FederationsCalendarEventAttendee calendarEventAttendee);
        Task ResetAttendees(string domainId, string commonEventId);
        Task RemoveByMasterCommonEventId(string domainId, string masterCommonEventId, string userId);
    }
}

/*
 * Stores and queries per-domain attendee records of calendar events in a MongoDB-backed
 * repository, keyed by domain and common event id, with a master common event id grouping related
 * records. Lookups pass through ExcludeRemoved, while removal by master id only flags records, so
 * removed records stay stored but drop out of the Get methods. CreateOrUpdate upserts on domain
 * and common event id, ResetAttendees empties both attendee lists of a matching record, and every
 * write stamps Modified with the current UTC time.
 */
using Backyard.Data.Extensions;

using MongoDB.Driver;

using TelnoVik.Talk.Federations.Calendar;
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.Federations;

public class FederationsCalendarEventAttendeeService : IFederationCalendarEventAttendeeService
{
    public FederationsCalendarEventAttendeeService(IExtendedRepository<FederationsCalendarEventAttendee> repository)
    {
        _repository = repository;
    }

    public async Task<FederationsCalendarEventAttendee?> Get(string domainId, string commonEventId)
        => await _repository.GetAll().Where(x => x.DomainId == domainId && x.CommonEventId == commonEventId).ExcludeRemoved().FirstOrDefaultAsync();

    /// <summary>
    /// An empty commonEventId array matches no record and returns an empty array.
    /// </summary>
    public async Task<FederationsCalendarEventAttendee[]> Get(string domainId, string[] commonEventId)
        => (await _repository.GetAll().Where(x => x.DomainId == domainId && commonEventId.Contains(x.CommonEventId)).ExcludeRemoved().ToArrayAsync());

    public async Task<FederationsCalendarEventAttendee[]> GetByMasterCommonEventId(string domainId, string masterCommonEventId)
        => await _repository.GetAll().Where(x => x.DomainId == domainId && x.MasterCommonEventId == masterCommonEventId).ExcludeRemoved().ToArrayAsync();

    /// <summary>
    /// Upsert keyed on DomainId plus CommonEventId: if no record matches, one is inserted;
    /// otherwise only the attendee lists, MasterCommonEventId and Modified are overwritten, and
    /// other stored fields keep their values.
    /// </summary>
    public async Task<FederationsCalendarEventAttendee?> CreateOrUpdate(FederationsCalendarEventAttendee calendarEventAttendee)
        => await _repository.FindOneAndUpdate(
            x => x.DomainId == calendarEventAttendee.DomainId && x.CommonEventId == calendarEventAttendee.CommonEventId,
            new List<KeyValuePair<System.Linq.Expressions.Expression<Func<FederationsCalendarEventAttendee, object?>>, object?>>
            {
                new(x => x.RequiredAttendees, calendarEventAttendee.RequiredAttendees),
                new(x => x.OptionalAttendees, calendarEventAttendee.OptionalAttendees),
                new(x => x.MasterCommonEventId, calendarEventAttendee.MasterCommonEventId),
                new(x => x.Modified, DateTime.UtcNow),
            },
            new FindOneAndUpdateOptions<FederationsCalendarEventAttendee>
            {
                IsUpsert = true,
            }
        );

    /// <summary>
    /// Unlike CreateOrUpdate, this passes no upsert options, and it sets both lists to empty arrays
    /// rather than null.
    /// </summary>
    public async Task ResetAttendees(string domainId, string commonEventId) =>
        await _repository.FindOneAndUpdate(
            x => x.DomainId == domainId && x.CommonEventId == commonEventId,
            new List<KeyValuePair<System.Linq.Expressions.Expression<Func<FederationsCalendarEventAttendee, object?>>, object?>>
            {
                new(x => x.RequiredAttendees, Array.Empty<FederationAttendee>()),
                new(x => x.OptionalAttendees, Array.Empty<FederationAttendee>()),
                new(x => x.Modified, DateTime.UtcNow),
            }
        );

    public async Task RemoveByMasterCommonEventId(string domainId, string masterCommonEventId, string userId)
    {
        // The filter does not skip records that are already flagged, so calling this again
        // overwrites RemovedDate and RemovedByUserId on them.
        var filter = Builders<FederationsCalendarEventAttendee>.Filter.And(
            Builders<FederationsCalendarEventAttendee>.Filter.Eq(x => x.DomainId, domainId),
            Builders<FederationsCalendarEventAttendee>.Filter.Eq(x => x.MasterCommonEventId, masterCommonEventId));
        var update = Builders<FederationsCalendarEventAttendee>.Update.Set(x => x.IsRemoved, true)
                                                               .Set(x => x.RemovedDate, DateTime.UtcNow)
                                                               .Set(x => x.RemovedByUserId, userId)
                                                               .Set(x => x.Modified, DateTime.UtcNow);
        // TryUpdateMany applies the removal flags to every matching record in one call.
        await _repository.TryUpdateMany(filter, update);
    }

    private readonly IExtendedRepository<FederationsCalendarEventAttendee> _repository;
}

/*
 * Returns a room's current conference: it reads the latest one by start time or upserts an open
 * one. New conferences take their start time from the injected TimeProvider and a random Key.
 */
using MongoDB.Driver;
using TelnoVik.Talk.ConferencesHistory.Entities;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.ConferencesHistory.Services;

public class ConferencesHistoryService(IExtendedRepository<ConferenceHistory> conferences, TimeProvider timeProvider) : IConferencesHistoryService
{
    /// <summary>
    /// On insert, the upsert takes DomainId, RoomName and a null EndTime from the filter's equality
    /// conditions, and SetOnInsert adds Key and StartTime. An existing open conference is left
    /// unchanged, and ReturnDocument.After returns the stored document.
    /// </summary>
    public async Task<ConferenceHistory> GetOrAddCurrentConference(string domainId, string roomName, bool startIfEnded = false)
    {
        // With startIfEnded the lookup is skipped, and the upsert still returns a running
        // conference if one exists. Example: if the only conference has ended, false returns it
        // and true starts a new one.
        if (!startIfEnded)
        {
            // The latest conference by StartTime is taken whether it has ended or not.
            var latest = (await conferences.Find(Builders<ConferenceHistory>.Filter.Where(c => c.DomainId == domainId && c.RoomName == roomName),
                                                 new FindOptions<ConferenceHistory, ConferenceHistory>
                                                 {
                                                     Sort = Builders<ConferenceHistory>.Sort.Descending(c => c.StartTime),
                                                     Limit = 1,
                                                 })).FirstOrDefault();
            // A room with no conference at all falls through to the upsert.
            if (latest != null)
                return latest;
        }

        // One upsert, so callers racing for the same room get the same running conference.
        return await conferences.FindOneAndUpdate(
            Builders<ConferenceHistory>.Filter.Where(c => c.DomainId == domainId && c.RoomName == roomName && c.EndTime == null),
            Builders<ConferenceHistory>.Update
                                       .SetOnInsert(c => c.Key, Guid.NewGuid().ToString("N"))
                                       .SetOnInsert(c => c.StartTime, timeProvider.GetUtcNow().UtcDateTime),
            options: new FindOneAndUpdateOptions<ConferenceHistory>
            {
                IsUpsert = true,
                ReturnDocument = ReturnDocument.After,
            });
    }
}

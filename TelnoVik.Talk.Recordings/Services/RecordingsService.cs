/*
 * Finds one recording by domain and key, applying the removed-entity filter only when
 * includeRemoved is false. When several recordings match, the first one the query returns wins.
 */
using Backyard.Data.Extensions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Recordings.Domain;

namespace TelnoVik.Talk.Recordings.Services;

public class RecordingsService(IExtendedRepository<ConferenceRecording> recordings) : IRecordingsService
{
    public async Task<ConferenceRecording?> GetByKey(string domainId, string key, bool includeRemoved)
    {
        var query = recordings.GetAll().Where(r => r.DomainId == domainId && r.Key == key);
        if (!includeRemoved)
            query = query.ExcludeRemoved();
        return await query.FirstOrDefaultAsync();
    }
}

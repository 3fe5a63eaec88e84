/*
 * Stores, per domain and user, which whiteboards that user opened recently, in a Mongo-backed
 * repository. Reads return only board keys. Writes upsert records matched on domain, user id and
 * board key. Deletes remove a single such triple.
 */
using Backyard.Data.Extensions;
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Services;

public class RecentWhiteboardsService : IRecentWhiteboardsService
{
    public RecentWhiteboardsService(IExtendedRepository<RecentWhiteboard> recentWhiteboardRepository)
    {
        _recentWhiteboardRepository = recentWhiteboardRepository;
    }

    /// <summary>
    /// Filters on both domain and the nested OpenedBy.Id, so the same user id in another domain is
    /// not returned.
    /// </summary>
    public async Task<IReadOnlyCollection<string>> GetUserRecentWhiteboardKeys(string domainId, string userId)
    {
        return await _recentWhiteboardRepository
                     .GetAll()
                     .Where(r => r.DomainId == domainId)
                     .Where(r => r.OpenedBy.Id == userId)
                     .Select(r => r.WhiteboardKey)
                     .ToArrayAsync();
    }

    public async Task AddOrUpdateRecentWhiteboards(IEnumerable<RecentWhiteboard> recentWhiteboards)
    {
        // DistinctBy keeps the first record for each domain, user and key triple, so no two
        // upserts target the same record. Each record travels with an equality filter on those
        // three fields. With 2500 distinct records the chunks are 1000, 1000 and 500.
        await Parallel.ForEachAsync(recentWhiteboards
                                    .DistinctBy(r => (r.DomainId, r.OpenedBy.Id, r.WhiteboardKey))
                                    .Select(r => (r, Builders<RecentWhiteboard>.Filter.Eq(entity => entity.DomainId, r.DomainId)
                                                                               .Eq(entity => entity.OpenedBy.Id, r.OpenedBy.Id)
                                                                               .Eq(entity => entity.WhiteboardKey, r.WhiteboardKey)))
                                    .Chunk(1000),
                                    _parallelOptions,
                                    async (chunk, token) =>
        {
            await _recentWhiteboardRepository.UpsertAll(chunk, token);
        });
    }

    public async Task DeleteRecentWhiteboard(string domainId, string userId, string whiteboardKey)
    {
        await _recentWhiteboardRepository.DeleteAllAsync(r => r.DomainId == domainId && r.OpenedBy.Id == userId && r.WhiteboardKey == whiteboardKey);
    }


    private readonly IExtendedRepository<RecentWhiteboard> _recentWhiteboardRepository;

    /// <summary>
    /// At most 20 chunks are upserted at the same time.
    /// </summary>
    private readonly ParallelOptions _parallelOptions = new ()
        {
            MaxDegreeOfParallelism = 20,
        };
}

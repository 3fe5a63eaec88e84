/*
 * Writes whiteboard modifications to the standard MongoDB collection in bulk, converting each one
 * to a write model and sending the results in unordered batches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;
using JetBrains.Annotations;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models.Modifications;

namespace TelnoVik.Talk.Whiteboards.Repositories;

[UsedImplicitly]
public class WhiteboardRepository : ExtendedRepository<Whiteboard>, IWhiteboardRepository
{
    public WhiteboardRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
        : base(clientFactory, configuration)
    {
        _parallelOptions = new()
        {
            MaxDegreeOfParallelism = 20,
        };
    }

    /// <summary>
    /// Through params, callers can pass one modification, several, or a ready collection.
    /// </summary>
    public async Task ApplyBlockStateModifications(params IEnumerable<IWhiteboardModification> modifications)
    {
        // Write models pass through unchanged, so 250 modifications give chunks of 100, 100 and
        // 50, up to 20 in flight at a time.
        await Parallel.ForEachAsync(
            modifications
                .Select(m => m.ToWriteModel())
                .Chunk(100),
            _parallelOptions,
            async (chunk, token) =>
            {
                // Unordered writes let the rest of a chunk proceed past one failure.
                await Entities.BulkWriteAsync(chunk, new() { IsOrdered = false }, token);
            }
        );
    }

    private readonly ParallelOptions _parallelOptions;
}

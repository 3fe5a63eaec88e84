/*
 * Writes element modifications to the heavy-load MongoDB collection in bulk. Each modification
 * becomes a write model, and the stream is cut into batches that are sent in parallel.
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
public class WhiteboardElementsRepository : HeavyLoadExtendedRepository<WhiteboardElement>, IWhiteboardElementsRepository
{
    public WhiteboardElementsRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<HeavyLoadMongoContext> configuration)
        : base(clientFactory, configuration)
    {
        // Allows at most 20 chunks to be written at once, on each call of this repository.
        _parallelOptions = new()
        {
            MaxDegreeOfParallelism = 20,
        };
    }

    public async Task ApplyModifications(IEnumerable<IWhiteboardElementModification> modifications)
    {
        // Modifications whose ToWriteModel returns null are dropped before chunking, so 2500
        // usable writes become chunks of 1000, 1000 and 500.
        await Parallel.ForEachAsync(
            modifications
                .Select(m => m.ToWriteModel())
                .Where(m => m != null)
                .Chunk(1000),
            _parallelOptions,
            async (chunk, token) =>
            {
                // Unordered, so the server can keep going past a failed write in the chunk, while
                // errors still surface as an exception.
                await Entities.BulkWriteAsync(chunk, new() { IsOrdered = false }, token);
            }
        );
    }

    private readonly ParallelOptions _parallelOptions;
}

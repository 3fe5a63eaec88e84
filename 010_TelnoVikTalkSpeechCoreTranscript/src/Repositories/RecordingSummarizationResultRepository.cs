/*
 * MongoDB repository for summarization results. It reads them by summarization task or by record,
 * and it changes their hidden status either for a whole summary or for a single chunk. Queries run
 * against the Entities collection inherited from ExtendedRepository, which is configured for
 * TranscriptMongoContext. Ids are Guids at this interface but strings in stored documents, so both
 * update methods convert the summary id with ToString before filtering. Each update also refreshes
 * UpdatedAt.
 */
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories;

internal class RecordingSummarizationResultRepository : ExtendedRepository<RecordingSummarizationResult>,
                                                        IRecordingSummarizationResultRepository
{
    public RecordingSummarizationResultRepository(Backyard.Data.MongoDb.IMongoClientFactory clientFactory,
                                                  Backyard.Data.MongoDb.Configuration.IMongoDbContextConfiguration<TranscriptMongoContext> configuration)
        : base(clientFactory, configuration)
    {
    }

    public async Task<RecordingSummarizationResult?> GetByTaskIdAsync(Guid taskId)
    {
        var filter = Builders<RecordingSummarizationResult>.Filter.Eq(x => x.SummarizationTaskId, taskId);
        // Returns the first match, or null when no result has this task id. If several results
        // share the task id, the query sets no order for which one comes first.
        return await Entities.Find(filter).FirstOrDefaultAsync();
    }

    public async Task<List<RecordingSummarizationResult>> GetAllByRecordIdAsync(Guid recordId)
    {
        var filter = Builders<RecordingSummarizationResult>.Filter.Eq(x => x.RecordId, recordId);
        // Returns an empty list, not null, when the record has no results.
        return await Entities.Find(filter).ToListAsync();
    }

    public async Task UpdateHiddenStatusAsync(Guid summaryId, RecordSummarizationHiddenStatus hiddenStatus)
    {
        var filter = Builders<RecordingSummarizationResult>.Filter.Eq(x => x.Id, summaryId.ToString());

        var update = Builders<RecordingSummarizationResult>.Update
                                                           .Set(x => x.HiddenStatus, hiddenStatus)
                                                           .Set(x => x.UpdatedAt, DateTime.UtcNow);

        // When no document has the id, UpdateOneAsync modifies nothing and no exception is raised.
        await Entities.UpdateOneAsync(filter, update);
    }

    public async Task UpdateChunkHiddenStatusAsync(Guid summaryId, int chunkIndex, RecordSummarizationHiddenStatus hiddenStatus)
    {
        var filter = Builders<RecordingSummarizationResult>.Filter.Eq(x => x.Id, summaryId.ToString());

        // The driver turns Chunks[chunkIndex] into a dotted array path. For example, chunkIndex 2
        // becomes Chunks.2.HiddenStatus, so only that chunk's status changes.
        var update = Builders<RecordingSummarizationResult>.Update
                                                           .Set(x => x.Chunks[chunkIndex].HiddenStatus, hiddenStatus)
                                                           .Set(x => x.UpdatedAt, DateTime.UtcNow);

        await Entities.UpdateOneAsync(filter, update);
    }
}

/*
 * MongoDB repository for transcription results. It loads one result by id or many by record,
 * replaces whole documents on update, and deletes results by a set of ids. Guid ids are converted
 * to their string form before they are compared with the stored id.
 */
using Backyard.Data.Extensions;

using MongoDB.Driver;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories;

internal class RecordingTranscriptionResultRepository : ExtendedRepository<RecordingTranscriptionResult>,
                                                        IRecordingTranscriptionResultRepository
{
    public RecordingTranscriptionResultRepository(Backyard.Data.MongoDb.IMongoClientFactory clientFactory,
                                                  Backyard.Data.MongoDb.Configuration.IMongoDbContextConfiguration<TranscriptMongoContext> configuration)
        : base(clientFactory, configuration)
    {
    }

    public async Task<RecordingTranscriptionResult> GetById(Guid transcriptionId)
    {
        var id = transcriptionId.ToString();
        // A missing id raises a NotFoundException that carries the id, instead of returning null.
        var transcription = await GetAll()
           .FirstOrDefaultAsync(x => x.Id == id) ?? throw new NotFoundException($"Транскрипция {id} не найдена");
        return transcription;
    }

    public async Task<List<RecordingTranscriptionResult>> GetAllByRecordIdAsync(Guid recordId)
    {
        var filter = Builders<RecordingTranscriptionResult>.Filter.Eq(x => x.RecordId, recordId);
        return await Entities.Find(filter).ToListAsync();
    }

    public async Task<List<RecordingTranscriptionResult>> GetAllByRecordIdsAsync(IEnumerable<Guid> recordIds)
    {
        // The sequence is materialized once so the In filter receives a concrete list. An empty
        // list matches no documents and yields an empty result.
        var recordIdsList = recordIds.ToList();
        var filter = Builders<RecordingTranscriptionResult>.Filter.In(x => x.RecordId, recordIdsList);
        return await Entities.Find(filter).ToListAsync();
    }

    public async Task UpdateAsync(RecordingTranscriptionResult transcription)
    {
        // UpdatedAt is set on the object passed in, so the caller's instance also carries the new
        // time.
        transcription.UpdatedAt = DateTime.UtcNow;
        var filter = Builders<RecordingTranscriptionResult>.Filter.Eq(x => x.Id, transcription.Id);
        // ReplaceOneAsync writes the whole object over the stored document, so fields not set on
        // the object are stored as they are on it. When no document has the id, nothing is
        // replaced and no exception is raised.
        await Entities.ReplaceOneAsync(filter, transcription);
    }

    public async Task DeleteByIdsAsync(IEnumerable<Guid> transcriptionIds)
    {
        var idsList = transcriptionIds.Select(id => id.ToString()).ToList();
        // An empty id list returns early, with no delete sent to the database.
        if (idsList.Count == 0) return;
        var filter = Builders<RecordingTranscriptionResult>.Filter.In(x => x.Id, idsList);
        await Entities.DeleteManyAsync(filter);
    }
}

/*
 * Reads and updates recording post-processing tasks in the transcript MongoDB context, with
 * records addressed by the string form of a Guid. Single-field changes go through UpdateByIdAsync,
 * which also stamps UpdatedAt. Processing steps live in the ProcessingPipeline array and are told
 * apart by their "_t" discriminator, which is compared with the step's runtime type name.
 * CreateProcessingStepAsync adds a step of a given type and UpdateProcessingStepAsync later
 * replaces it. The two polling queries choose tasks for the transcription stage and the
 * summarization stage.
 */
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories
{
    internal class RecordingPostProcessingTaskRepository : ExtendedRepository<RecordingPostProcessingTask>, IRecordingPostProcessingTaskRepository
    {
        public RecordingPostProcessingTaskRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<TranscriptMongoContext> configuration)
            : base(clientFactory, configuration)
        {
        }

        public async Task<RecordingPostProcessingTask> GetById(Guid recordId)
        {
            // Ids are compared as Guid.ToString() text, which is lowercase with hyphens, such as
            // "0f8fad5b-d9cb-469f-a165-70867728950e".
            var id = recordId.ToString();
            // An unknown id raises NotFoundException instead of returning null.
            return await GetAll().FirstOrDefaultAsync(x => x.Id == id)
                   ?? throw new NotFoundException($"Запись {id} не найдена");
        }

        public Task<IList<RecordingPostProcessingTask>> GetByIds(ICollection<Guid> ids)
        {
            // Converts each Guid to its string form and hands the list to the string-based
            // GetByIds overload.
            return GetByIds(ids.Select(id => id.ToString()).ToList());
        }

        public Task<bool> ExistsById(Guid id)
        {
            return GetAll().AnyAsync(r => r.Id == id.ToString());
        }

        public Task UpdateTranscribingMetaAsync(Guid recordId, RecordTranscribingMeta meta)
        {
            var update = Builders<RecordingPostProcessingTask>.Update.Set(x => x.TranscribingMeta, meta);
            return UpdateByIdAsync(recordId, update);
        }

        public Task SoftDeleteByIdAsync(Guid recordId)
        {
            var update = Builders<RecordingPostProcessingTask>.Update.Set(x => x.IsDeleted, true);
            return UpdateByIdAsync(recordId, update);
        }

        public Task MarkAsUploadedAsync(Guid recordId, long fileSize)
        {
            var update = Builders<RecordingPostProcessingTask>.Update
                                                              .Set(x => x.File.Size, fileSize)
                                                              .Set(x => x.File.IsUploadConfirmed, true);

            return UpdateByIdAsync(recordId, update);
        }

        /// <summary>
        /// Replaces every pipeline element whose "_t" equals step.GetType().Name, so the step must
        /// already have been added, for example by CreateProcessingStepAsync.
        /// </summary>
        public async Task UpdateProcessingStepAsync<TStep>(Guid recordId, TStep step) where TStep : ProcessingStep
        {
            var filter = Builders<RecordingPostProcessingTask>.Filter.Eq(x => x.Id, recordId.ToString());

            var update = Builders<RecordingPostProcessingTask>.Update
                                                              .Set("ProcessingPipeline.$[step]", step)
                                                              .Set(x => x.UpdatedAt, DateTime.UtcNow);
            // The "step" identifier in "ProcessingPipeline.$[step]" is bound here, and the match
            // uses the runtime type of step, not TStep.
            var arrayFilters = new List<BsonDocumentArrayFilterDefinition<BsonDocument>>
                               {
                                   new BsonDocumentArrayFilterDefinition<BsonDocument>(
                                       new BsonDocument("step._t", step.GetType().Name))
                               };

            await Entities.UpdateOneAsync(filter, update, (UpdateOptions)new UpdateOptions {ArrayFilters = arrayFilters});
        }

        /// <summary>
        /// Pushes step only if the record has no pipeline element with the same "_t". A second call
        /// for the same step type matches no document and changes nothing, and an unknown recordId
        /// is also a no-op because there is no upsert.
        /// </summary>
        public async Task CreateProcessingStepAsync<TStep>(Guid recordId, TStep step) where TStep : ProcessingStep
        {
            var filter = Builders<RecordingPostProcessingTask>.Filter.Eq(x => x.Id, recordId.ToString())
                & !Builders<RecordingPostProcessingTask>.Filter.ElemMatch(x => x.ProcessingPipeline,
                    Builders<ProcessingStep>.Filter.Eq("_t", step.GetType().Name));

            var update = Builders<RecordingPostProcessingTask>.Update
                                                              .Push(x => x.ProcessingPipeline, step)
                                                              .Set(x => x.UpdatedAt, DateTime.UtcNow);
            await Entities.UpdateOneAsync(filter, update);
        }

        /// <summary>
        /// Picks tasks of the given author, not deleted, with a confirmed upload, whose transcription is in progress.
        /// </summary>
        public async Task<List<RecordingPostProcessingTask>> GetRecordsForTranscribingProcessingAsync(Guid serviceAuthorPortalUserId, int? limit = null)
        {
            IQueryable<RecordingPostProcessingTask> query = GetAll()
                                          .Where(x => x.TranscribingMeta != null && x.TranscribingMeta.Status == RecordTranscribingStatus.InProgress)
                                          .Where(x => x.AuthorPortalUserId == serviceAuthorPortalUserId)
                                          .Where(x => x.IsDeleted == false && x.File.IsUploadConfirmed);
            // A null, zero or negative limit returns every match, while limit 5 returns at most 5.
            // There is no ordering, so the server decides which tasks are returned.
            if (limit.HasValue && limit.Value > 0)
            {
                query = query.Take(limit.Value);
            }

            return await query.ToListAsync();
        }

        /// <summary>
        /// Picks the author's tasks that are not deleted and have at least one pipeline step in
        /// Pending or InProgress. A pre-transcribed record qualifies even if its upload was never
        /// confirmed.
        /// </summary>
        public async Task<List<RecordingPostProcessingTask>> GetRecordsForSummarizationProcessingAsync(Guid serviceAuthorPortalUserId, int? limit = null)
        {
            IQueryable<RecordingPostProcessingTask> query =GetAll()
                                          .Where(x => x.ProcessingPipeline.Any(s => s.Status == ProcessingStepStatus.InProgress || s.Status == ProcessingStepStatus.Pending))
                                          .Where(x => x.AuthorPortalUserId == serviceAuthorPortalUserId)
                                          .Where(x => x.IsDeleted == false && (x.File.IsUploadConfirmed || x.IsPreTranscribed));
            if (limit.HasValue && limit.Value > 0)
            {
                query = query.Take(limit.Value);
            }

            return await query.ToListAsync();
        }

        /// <summary>
        /// Appends an UpdatedAt stamp to the caller's update and applies it to the record with that
        /// id. A missing id updates nothing and raises no error.
        /// </summary>
        private Task UpdateByIdAsync(Guid recordId, UpdateDefinition<RecordingPostProcessingTask> update)
        {
            var filter = Builders<RecordingPostProcessingTask>.Filter.Eq(x => x.Id, recordId.ToString());
            var updateFull = update.Set(x => x.UpdatedAt, DateTime.UtcNow);
            return Entities.UpdateOneAsync(filter, updateFull);
        }
    }
}

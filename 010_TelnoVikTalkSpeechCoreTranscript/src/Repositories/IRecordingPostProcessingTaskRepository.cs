/*
 * Repository contract for post-processing task documents, addressed by the record's Guid rather
 * than the string storage key. It covers lookups, replacing the transcribing meta, creating and
 * updating single pipeline steps, queries for records awaiting transcribing or summarization, soft
 * deletion, and upload confirmation with a file size.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories;

public interface IRecordingPostProcessingTaskRepository : IExtendedRepository<RecordingPostProcessingTask>
{
    /// <summary>
    /// Looks up by record id; the repository throws NotFoundException when nothing is found.
    /// </summary>
    Task<RecordingPostProcessingTask?> GetById(Guid recordId);

    Task<IList<RecordingPostProcessingTask>> GetByIds(ICollection<Guid> ids);

    Task<bool> ExistsById(Guid id);

    Task UpdateTranscribingMetaAsync(Guid recordId, RecordTranscribingMeta meta);

    /// <summary>
    /// Constrained to ProcessingStep, so only pipeline step classes can be passed to the two step
    /// methods.
    /// </summary>
    Task UpdateProcessingStepAsync<TStep>(Guid recordId, TStep step)
        where TStep : ProcessingStep;

    Task CreateProcessingStepAsync<TStep>(Guid recordId, TStep step)
        where TStep : ProcessingStep;

    /// <summary>
    /// Both queue queries filter on an author portal user id and take an optional limit that
    /// defaults to null.
    /// </summary>
    Task<List<RecordingPostProcessingTask>> GetRecordsForTranscribingProcessingAsync(Guid serviceAuthorPortalUserId, int? limit = null);

    Task<List<RecordingPostProcessingTask>> GetRecordsForSummarizationProcessingAsync(Guid serviceAuthorPortalUserId, int? limit = null);

    Task SoftDeleteByIdAsync(Guid recordId);

    Task MarkAsUploadedAsync(Guid recordId, long fileSize);
}

/*
 * Repository contract for stored summaries, looked up by summarization task id or by record, with
 * hidden-status updates for a whole summary or for one chunk.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories;

public interface IRecordingSummarizationResultRepository : IExtendedRepository<RecordingSummarizationResult>
{
    Task<RecordingSummarizationResult?> GetByTaskIdAsync(Guid taskId);
    Task<List<RecordingSummarizationResult>> GetAllByRecordIdAsync(Guid recordId);
    Task UpdateHiddenStatusAsync(Guid summaryId, RecordSummarizationHiddenStatus hiddenStatus);
    /// <summary>
    /// Chunks have no id of their own, so a single chunk is addressed by an integer index together
    /// with the summary id.
    /// </summary>
    Task UpdateChunkHiddenStatusAsync(Guid summaryId, int chunkIndex, RecordSummarizationHiddenStatus hiddenStatus);
}

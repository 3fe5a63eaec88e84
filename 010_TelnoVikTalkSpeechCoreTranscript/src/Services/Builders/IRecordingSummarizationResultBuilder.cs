/*
 * Assembles a stored summary document from record, summary and task ids and a chunk array.
 */
using System;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;

public interface IRecordingSummarizationResultBuilder
{
    RecordingSummarizationResult Build(Guid recordId, Guid summaryId, Guid summarizationTaskId, RecordSummaryChunk[] chunks);
}

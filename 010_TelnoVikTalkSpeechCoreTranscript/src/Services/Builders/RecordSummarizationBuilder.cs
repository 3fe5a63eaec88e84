/*
 * Assembles the API view of one summary for a record. Ids, chunks, creation time and hidden status
 * come from the stored summarization result when one exists, and the step status is derived from
 * the record itself.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;
using TelnoVik.Talk.SpeechCore.Transcript.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Models;
namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;
internal class RecordSummarizationBuilder
    : IRecordSummarizationBuilder
{
    public RecordSummarization Build(
        RecordingSummarizationResult? dbo,
        RecordingPostProcessingTask record,
        SummaryType summaryType)
    {
        // With no stored result, every result-derived field is null, but HiddenStatus falls back
        // to a new object, so it is never null.
        return new RecordSummarization
        {
            RecordId = record.RecordId,
            SummaryId = dbo?.SummaryId,
            SummarizationTaskId = dbo?.SummarizationTaskId,
            Status = GetProcessingStepStatus(record, summaryType),
            SummarizationCreatedAt = dbo?.SummarizationCreatedAt,
            Chunks = dbo?.Chunks,
            HiddenStatus = dbo?.HiddenStatus ?? new RecordSummarizationHiddenStatus()
        };
    }
    private static ProcessingStepStatus? GetProcessingStepStatus(RecordingPostProcessingTask record, SummaryType summaryType)
    {
        ProcessingStepStatus? result = null;
        if (summaryType == SummaryType.Short)
        {
            // старые записи хранят статус суммаризации в record.SummarizationMeta
            var hasSummary = record.SummarizationParameters?.RequiresSummary ?? false;
            // For Short, SummarizationMeta wins when present; otherwise RequiresSummary true gives
            // InProgress, and false or missing parameters give null.
            result = record.SummarizationMeta == null
                         ? hasSummary
                               ? ProcessingStepStatus.InProgress
                               : null
                         : record.SummarizationMeta.Status;
        }
        // A null from the Short branch, or any other type, falls back to the matching pipeline
        // step's status, which may itself be null.
        return result ?? record.FindProcessingStep(summaryType)?.Status;
    }
}

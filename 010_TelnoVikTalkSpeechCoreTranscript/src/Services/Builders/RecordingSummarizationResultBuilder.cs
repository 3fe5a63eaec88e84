/*
 * Creates a new summarization result document whose Id is the summary GUID string. Creation and
 * update times are set to the same UTC instant, and the supplied chunks are stored as given.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;
namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;
public class RecordingSummarizationResultBuilder
    : IRecordingSummarizationResultBuilder
{
    public RecordingSummarizationResult Build(
        Guid recordId,
        Guid summaryId,
        Guid summarizationTaskId,
        RecordSummaryChunk[] chunks)
    {
        var now = DateTime.UtcNow;
        return new RecordingSummarizationResult
        {
            Id = summaryId.ToString(),
            RecordId = recordId,
            SummaryId = summaryId,
            SummarizationTaskId = summarizationTaskId,
            SummarizationCreatedAt = now,
            UpdatedAt = now,
            Chunks = chunks
        };
    }
}

/*
 * Turns a stored summary, together with its post-processing task and the requested summary type,
 * into the RecordSummarization model.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;
using TelnoVik.Talk.SpeechCore.Transcript.Models;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;

public interface IRecordSummarizationBuilder
{
    RecordSummarization Build(
        RecordingSummarizationResult dbo,
        RecordingPostProcessingTask record,
        SummaryType summaryType);
}

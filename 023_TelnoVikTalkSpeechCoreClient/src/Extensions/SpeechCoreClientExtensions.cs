/*
 * Maps SpeechCore processing metadata into the client's SummaryResult and TranscribingResult. The
 * two summary overloads that take an object return null for null input and otherwise delegate to
 * the status-based overload, which holds the single status mapping. Only the ProcessingStep path
 * supplies StartedAt.
 */
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCoreClient.Models.Summary;
using TelnoVik.Talk.SpeechCoreClient.Models.Transcript;
using TranscribingResult = TelnoVik.Talk.SpeechCoreClient.Models.Transcript.TranscribingResult;

namespace TelnoVik.Talk.SpeechCoreClient.Extensions;

internal static class SpeechCoreClientExtensions
{
    public static SummaryResult? ToSummaryResult(this ProcessingStep processingStep)
    {
        if (processingStep == null)
            return null;

        // The error message is read only when the step is a SummarizationProcessingStep; for any
        // other step type it is null.
        return processingStep.Status.ToSummaryResult(
            (processingStep as SummarizationProcessingStep)?.Error?.Message,
            processingStep.StartedAt);
    }

    public static SummaryResult? ToSummaryResult(this RecordSummarizationMeta summarizationMeta)
    {
        if (summarizationMeta == null)
            return null;

        return summarizationMeta.Status.ToSummaryResult(summarizationMeta.Error?.Message);
    }

    public static SummaryResult ToSummaryResult(
        this ProcessingStepStatus processingStepStatus,
        string? errorMessage,
        DateTime? startedAt = null)
    {
        // Pending and InProgress both map to InProgress, and the error message is kept only for
        // Failed; unknown values throw.
        return processingStepStatus switch
        {
            ProcessingStepStatus.Success => new SummaryResult {Status = SummaryStatus.Success, StartedAt = startedAt},
            ProcessingStepStatus.Failed => new SummaryResult
                {Status = SummaryStatus.Failed, Error = errorMessage, StartedAt = startedAt},
            ProcessingStepStatus.InProgress or ProcessingStepStatus.Pending => new SummaryResult
                {Status = SummaryStatus.InProgress, StartedAt = startedAt},
            _ => throw new ArgumentOutOfRangeException(nameof(processingStepStatus), processingStepStatus, null)
        };
    }

    /// <summary>
    /// A null meta still yields a result, with a null Status. Non-Failed statuses are cast by their
    /// underlying numeric value, so each RecordTranscribingStatus member lands on the
    /// TranscribingStatus member with the same number.
    /// </summary>
    public static TranscribingResult ToTranscribingResult(this RecordTranscribingMeta? transcribingMeta)
    {
        return transcribingMeta?.Status switch
        {
            RecordTranscribingStatus.Failed => new TranscribingResult
            {
                Error = transcribingMeta.Error?.Message, Status = TranscribingStatus.Failed
            },
            _ => new TranscribingResult {Status = (TranscribingStatus?)transcribingMeta?.Status}
        };
    }
}

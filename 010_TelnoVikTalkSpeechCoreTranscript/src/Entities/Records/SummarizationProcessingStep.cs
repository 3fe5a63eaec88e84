/*
 * Abstract middle layer that gives every summarization step kind an optional summarization error.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public abstract class SummarizationProcessingStep : ProcessingStep
{
    public RecordSummarizationError? Error { get; set; }
}

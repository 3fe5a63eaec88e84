/*
 * Pairs a summarization failure category with its message, which defaults to an empty string.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class RecordSummarizationError
{
    public RecordSummarizationErrorType Type { get; set; }

    public string Message { get; set; } = string.Empty;
}

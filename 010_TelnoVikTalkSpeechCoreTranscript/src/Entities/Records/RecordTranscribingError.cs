/*
 * Pairs a transcribing failure category with its message, which defaults to an empty string.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class RecordTranscribingError
{
    public RecordTranscribingErrorType Type { get; set; }

    public string Message { get; set; } = string.Empty;
}

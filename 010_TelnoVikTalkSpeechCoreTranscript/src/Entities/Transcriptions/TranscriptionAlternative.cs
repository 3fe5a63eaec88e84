/*
 * One candidate reading of a chunk: full text, optional confidence and per-word timing; Words is
 * empty by default.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

public class TranscriptionAlternative
{
    public string Transcript { get; set; } = string.Empty;

    public double? Confidence { get; set; }
    public TranscriptionWord[] Words { get; set; } = [];
}

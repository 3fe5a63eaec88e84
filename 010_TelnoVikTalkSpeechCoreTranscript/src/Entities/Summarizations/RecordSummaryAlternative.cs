/*
 * Wraps the nullable summary text of one chunk's result.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

public class RecordSummaryAlternative
{
    public string? Summary { get; set; }
}

/*
 * Summary kinds numbered from 1; each has a SummarizationProcessingStep subclass of matching name.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public enum SummaryType
{
    Short = 1,
    Protocol,
    ShortWithHighlights,
}

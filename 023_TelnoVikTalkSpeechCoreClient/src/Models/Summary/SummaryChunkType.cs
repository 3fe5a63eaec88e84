/*
 * String keys naming summary chunk types, grouped by summary kind: four protocol sections, plus
 * one brief-with-highlights key for short summaries.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

public static class SummaryChunkType
{
    public static class Protocol
    {
        public const string Sum = "protocolSum";
        public const string Results = "protocolResults";
        public const string Themes = "protocolThemes";
        public const string NextSteps = "protocolNextSteps";
    }

    public static class Short
    {
        public const string Brief = "briefsummaryWithHighlights";
    }
}

/*
 * Looks up, in a record's processing pipeline, the step that matches a requested summary type.
 * Each of the three summary types is mapped to its own step class.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

namespace TelnoVik.Talk.SpeechCore.Transcript.Extensions;

public static class RecordingPostProcessingTaskExtensions
{
    public static ProcessingStep? FindProcessingStep(this RecordingPostProcessingTask record, SummaryType summaryType)
    {
        // The first step of the matching class is returned, or null when the pipeline holds none.
        // Any other summary type value throws ArgumentOutOfRangeException.
        return summaryType switch
            {
                SummaryType.Short => record.ProcessingPipeline.OfType<SummarizationShortProcessingStep>().FirstOrDefault(),
                SummaryType.Protocol => record.ProcessingPipeline.OfType<SummarizationProtocolProcessingStep>().FirstOrDefault(),
                SummaryType.ShortWithHighlights => record.ProcessingPipeline.OfType<SummarizationShortWithHighlightsProcessingStep>().FirstOrDefault(),
              _ => throw new ArgumentOutOfRangeException(nameof(summaryType))
          };
    }
    
}

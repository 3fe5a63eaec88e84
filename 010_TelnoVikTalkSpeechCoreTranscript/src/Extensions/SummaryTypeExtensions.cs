/*
 * Creates a new pipeline step for a requested summary type. It maps the same three summary types
 * to the same step classes that FindProcessingStep searches a record's pipeline for.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

namespace TelnoVik.Talk.SpeechCore.Transcript.Extensions;

public static class SummaryTypeExtensions
{
    public static ProcessingStep ToProcessingStep(this SummaryType summaryType)
    {
        // Each new step records the current UTC time as its request time and starts as Pending.
        // The clock is read on every call, so two calls give two different times. A value outside
        // the three handled types throws ArgumentOutOfRangeException.
        return summaryType switch
            {
                SummaryType.Protocol => new SummarizationProtocolProcessingStep
                    {
                        RequestedAt = DateTime.UtcNow,
                        Status = ProcessingStepStatus.Pending
                    },
                SummaryType.Short => new SummarizationShortProcessingStep
                    {
                        RequestedAt = DateTime.UtcNow,
                        Status = ProcessingStepStatus.Pending
                    },
                SummaryType.ShortWithHighlights => new SummarizationShortWithHighlightsProcessingStep
                    {
                        RequestedAt = DateTime.UtcNow,
                        Status = ProcessingStepStatus.Pending
                    },
              _ => throw new ArgumentOutOfRangeException(nameof(summaryType))
          };
    }
}

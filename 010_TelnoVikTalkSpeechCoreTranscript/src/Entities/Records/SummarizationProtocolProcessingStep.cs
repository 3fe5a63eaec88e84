/*
 * Concrete summarization step with no extra fields; its type alone, written as the discriminator,
 * tells it apart.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class SummarizationProtocolProcessingStep : SummarizationProcessingStep
{
}

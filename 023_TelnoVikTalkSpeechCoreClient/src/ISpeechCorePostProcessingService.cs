/*
 * Declares a service that runs the requested post-processing types over an array of transcripts.
 */
using TelnoVik.Talk.SpeechCoreClient.Models.PostProcessing;

namespace TelnoVik.Talk.SpeechCoreClient;

public interface ISpeechCorePostProcessingService
{
    Task<PostProcessingTranscript[]> PostProcessing(PostProcessingTranscript[] transcripts, params PostProcessingType[] postProcessingTypes);
}

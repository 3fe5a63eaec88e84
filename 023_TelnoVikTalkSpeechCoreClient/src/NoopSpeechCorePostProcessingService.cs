/*
 * Returns a completed task holding an empty array whatever transcripts or post-processing types
 * are passed, so output length does not follow input length.
 */
using TelnoVik.Talk.SpeechCoreClient.Models.PostProcessing;

namespace TelnoVik.Talk.SpeechCoreClient;

public class NoopSpeechCorePostProcessingService : ISpeechCorePostProcessingService
{
    public Task<PostProcessingTranscript[]> PostProcessing(PostProcessingTranscript[] transcripts, params PostProcessingType[] postProcessingTypes)
    {
        return Task.FromResult(Array.Empty<PostProcessingTranscript>());
    }
}

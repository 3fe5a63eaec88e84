/*
 * Recognizes three exact transcript validation messages: an empty track list or a chunk that ends
 * before it starts.
 */
namespace TelnoVik.Talk.SpeechCoreClient;

public static class TranscriptValidationErrors
{
    /// <summary>
    /// Comparison is exact and case-sensitive; other wording returns false.
    /// </summary>
    public static bool IsEmptyTrackOrInvalidChunkTime(string error)
    {
        return error == "Transcription must contain at least one track" || error == "Chunk end time must be >= start time" || error == "'Tracks' must not be empty.";
    }
}

/*
 * Helpers over speech transcripts and transcription records. They collect the distinct speaker and
 * user keys from all tracks, derive a track's user key from its id, and choose the short-summary
 * type from the record's highlights flag.
 */
using TelnoVik.Talk.SpeechCore.Entities;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCoreClient.Models.Transcript;

namespace TelnoVik.Talk.SpeechCore.Extensions;

public static class TranscriptExtensions
{
    /// <summary>
    /// Collects each chunk's SpeakerId plus the track's user key and SpeakerId, then drops nulls
    /// and duplicates. Null Tracks gives an empty array, and null Chunks contributes only the
    /// track-level keys.
    /// </summary>
    public static string[] GetUserKeys(this SpeechCoreClient.Models.Transcript.Transcript transcript)
    {
        return transcript.Tracks
                   ?.SelectMany(track => (track.Chunks?.Select(c => c.SpeakerId) ?? Array.Empty<string?>()).Concat([track.GetUserKey(), track.SpeakerId]))
                   .Where(userKey => userKey != null)
                   .Distinct()
                   .ToArray()!
               ?? Array.Empty<string>();
    }

    public static string? GetUserKey(this SpeechCoreClient.Models.Transcript.Transcript.Track track)
    {
        // For diarized tracks, keeps the part before the first "::" (for example "u42::1" gives
        // "u42"); other ids are returned whole.
        return track.IsDiarized ? track.Id.Split("::")[0] : track.Id;
    }

    public static SummaryType GetShortSummaryType(this Transcription transcription) =>
        transcription.UseShortSummaryWithHighlights ? SummaryType.ShortWithHighlights : SummaryType.Short;
}

/*
 * Converts transcripts both ways between the client's flat post-processing form (an id plus an
 * array of chunk strings) and the SpeechCore transcription model. On the way out, each transcript
 * becomes a TranscriptionWithId with exactly one track, and each chunk string becomes a chunk with
 * a single alternative. The way back reads that same shape: one track, and one alternative per
 * chunk. Select keeps the order of transcripts and chunks, so chunk n on one side is chunk n on
 * the other.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Models;
using TelnoVik.Talk.SpeechCoreClient.Models.PostProcessing;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.FastPostProcessor.Requests;
using SpeechCore.Api.SpeechCore.SpeechToText.Models.Transcriptions;

namespace TelnoVik.Talk.SpeechCoreClient.Extensions;

internal static class PostProcessingExtensions
{
    public static TranscriptionWithId[] ToSpeechCoreTranscripts(this IEnumerable<PostProcessingTranscript> transcripts)
    {
        return transcripts.Select(t => t.ToSpeechCoreTranscript())
            .ToArray();
    }

    private static TranscriptionWithId ToSpeechCoreTranscript(this PostProcessingTranscript transcript)
    {
        return new TranscriptionWithId
        {
            Id = transcript.Id,
            Transcription = new TranscriptionResult
            {
                Tracks =
                [
                    new TranscriptionTrack
                    {
                        Chunks = ToSpeechCoreTranscriptChunks(transcript.Chunks)
                    }
                ]
            }
        };
    }

    private static TranscriptionChunk[] ToSpeechCoreTranscriptChunks(this IEnumerable<string> chunks)
    {
        return chunks.Select(chunk => ToSpeechCoreTranscriptChunk(chunk))
            .ToArray();
    }

    private static TranscriptionChunk ToSpeechCoreTranscriptChunk(this string chunk)
    {
        return new TranscriptionChunk
        {
            Alternatives =
            [
                new TranscriptionAlternative
                {
                    // Only the text is carried; word-level data is always sent as an empty list.
                    Transcript = chunk,
                    Words = []
                }
            ]
        };
    }

    public static PostProcessingTranscript[] ToPostProcessingTranscripts(this IEnumerable<TranscriptionWithId> transcripts)
    {
        return transcripts
            .Select(t => t.ToPostProcessingTranscript())
            .ToArray();
    }

    /// <summary>
    /// Single() throws InvalidOperationException when there are zero or several tracks, or zero or
    /// several alternatives in a chunk. Input must have the shape that ToSpeechCoreTranscript
    /// builds.
    /// </summary>
    private static PostProcessingTranscript ToPostProcessingTranscript(this TranscriptionWithId transcript)
    {
        return new()
        {
            Id = transcript.Id,
            Chunks = transcript.Transcription.Tracks
                .Single()
                .Chunks
                .Select(chunk => chunk.Alternatives.Single().Transcript)
                .ToArray()
        };
    }
}

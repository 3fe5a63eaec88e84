/*
 * Root of a transcription tree: tracks of chunks plus per-span errors; both arrays start empty.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

public class TranscriptionResult
{
    public TranscriptionTrack[] Tracks { get; set; } = [];
    public TranscriptionError[] Errors { get; set; } = [];
}

/*
 * Transcription state. Numbering starts at 2, so default(TranscribingStatus) matches no member.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Transcript;

public enum TranscribingStatus
{
    InProgress = 2,
    Success,
    Failed,
}

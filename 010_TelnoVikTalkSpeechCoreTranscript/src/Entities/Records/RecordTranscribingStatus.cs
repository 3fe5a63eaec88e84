/*
 * Numbering starts at 2 (InProgress=2, Success=3, Failed=4), so 0 and 1 name no member.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public enum RecordTranscribingStatus
{
    InProgress = 2,
    Success,
    Failed,
}

/*
 * Message carrying a speech record's id and its transcribing status.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

namespace TelnoVik.Talk.SpeechCore.Events;

public class TranscriptFinishedEvent
{
    public Guid SpeechCoreRecordId { get; set; }
    public RecordTranscribingStatus Status { get; set; }
}

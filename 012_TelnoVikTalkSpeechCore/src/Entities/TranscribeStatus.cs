/*
 * Lifecycle states of a transcription, stored as Int32 by the class map.
 */
namespace TelnoVik.Talk.SpeechCore.Entities;

public enum TranscribeStatus
{
    None,
    WaitRecordingComplete,
    Uploading,
    Processed,
    Error,
    Complete,
    Cancelled
}

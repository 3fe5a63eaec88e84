/*
 * Transcribing failure categories numbered from 1, so the default 0 names no member.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public enum RecordTranscribingErrorType
{
    SpeechToTextFailed = 1,
    SpeechToTextTimeoutExited,
    PreprocessFailed,
    AlgorithmIsUnknown
}

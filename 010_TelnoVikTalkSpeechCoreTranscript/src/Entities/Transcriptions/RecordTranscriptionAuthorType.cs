/*
 * Who produced a transcription, numbered from 1; the result builder offers methods for User and
 * SpeechToText only.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

public enum RecordTranscriptionAuthorType
{
    SpeechToText = 1,
    CrowdSourcing,
    User
}

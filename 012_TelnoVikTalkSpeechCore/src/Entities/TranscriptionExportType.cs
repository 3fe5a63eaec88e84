/*
 * Formats a transcription can be exported in; only Text is defined.
 */
namespace TelnoVik.Talk.SpeechCore.Entities;

public enum TranscriptionExportType
{
    Text
}

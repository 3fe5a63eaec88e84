/*
 * Contract for exporting a recording's transcription as a file name plus stream.
 */
namespace TelnoVik.Talk.SpeechCore.Services;

public interface ITranscriptionExportService
{
    Task<(string fileName, Stream fileStream)?> ExportByRecordingKey(string domainId, string recordKey);
}

/*
 * Contract for exporting a recording's protocol as a file name plus stream; the result is
 * nullable.
 */
using TelnoVik.Talk.SpeechCoreClient.Models.Transcript;

namespace TelnoVik.Talk.SpeechCore.Services;

public interface IProtocolExportService
{
    Task<(string fileName, Stream fileStream)?> ExportByRecordingKey(string domainId, string recordKey);
}

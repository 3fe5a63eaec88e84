/*
 * Embedded file details of a record: name, size, the Drive2Path string and an upload-confirmed
 * flag.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class RecordFile
{
    public string Name { get; set; } = string.Empty;
    public long Size { get; set; }
    public string Drive2Path { get; set; } = string.Empty;
    public bool IsUploadConfirmed { get; set; }
}

/*
 * Describes a file attached to a room event: its id, download path, name, content type and size.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class DlpFileData
{
    public string FileId { get; init; } = null!;
    public string DownloadPath { get; init; } = null!;
    public string FileName { get; set; } = null!;
    public string ContentType { get; set; } = null!;
    public long Size { get; set; }
}

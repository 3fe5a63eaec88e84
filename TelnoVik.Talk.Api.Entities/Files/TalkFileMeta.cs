namespace TelnoVik.Talk.Api.Entities.Files;

/// <summary>
/// A stored file as the API shows it; Width and Height are set for images only.
/// </summary>
public class TalkFileMeta
{
    public string Id { get; set; } = null!;
    public DateTime Created { get; set; }
    public string ContentType { get; set; } = null!;
    public string FileName { get; set; } = null!;
    public long Size { get; set; }
    public int? Width { get; set; }
    public int? Height { get; set; }
}

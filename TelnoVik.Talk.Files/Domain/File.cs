/*
 * Holds the stored description of one piece of content in MongoDB, with Document and Image as the
 * stored kinds.
 */
using Backyard.Data;
using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.Files.Domain;

/// <summary>
/// An uploaded file of a domain, known to clients by its Key.
/// </summary>
public abstract class File : IHasPrimaryKey<string>, IDomainEntity
{
    /// <summary>
    /// Left empty so the ObjectId generator set in FileMap fills it on insert.
    /// </summary>
    public string Id { get; set; } = string.Empty;
    public string DomainId { get; set; } = null!;
    public string Key { get; set; } = null!;
    public string FileName { get; set; } = null!;
    public string ContentType { get; set; } = null!;
    public long Size { get; set; }
    public string CreatedBy { get; set; } = null!;
    public DateTime CreatedDate { get; set; }

    /// <summary>
    /// Domain then key, e.g. "d1" and "abc" give "d1/abc".
    /// </summary>
    public string GetPath() => $"{DomainId}/{Key}";
}

public class Document : File;

public class Image : File
{
    public int Width { get; set; }
    public int Height { get; set; }
}

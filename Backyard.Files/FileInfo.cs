/*
 * A stored file as the storage reports it. All properties are get-only and set once in the
 * constructor. The metadata dictionary is kept as passed, so later changes made to it by the
 * caller show through.
 */
namespace Backyard.Files;

public class FileInfo
{
    public FileInfo(string path, string contentType, long size, DateTime createdDate, IDictionary<string, string> metadata)
    {
        Path = path;
        ContentType = contentType;
        Size = size;
        CreatedDate = createdDate;
        Metadata = metadata;
    }

    public string Path { get; }
    public string ContentType { get; }
    public long Size { get; }
    public DateTime CreatedDate { get; }
    public IDictionary<string, string> Metadata { get; }
}

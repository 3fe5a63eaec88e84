/*
 * Writes, reads, deletes, checks and lists files by path in S3-style storage.
 */
namespace TelnoVik.Talk.MiroExporter.Services;

public interface IS3FileStorage
{
    Task Write(string filePath, Stream fileStream);
    Task<Stream> Read(string filePath);
    Task Delete(string filePath);
    Task<bool> Exists(string filePath);
    IAsyncEnumerable<string> List(string path);
}

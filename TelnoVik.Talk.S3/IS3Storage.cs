/*
 * Writes and deletes objects by bucket and key path in S3-compatible storage.
 */
namespace TelnoVik.Talk.S3;

public interface IS3Storage
{
    Task Write(Stream stream, string bucketName, string path, CancellationToken token = default);
    Task Delete(string bucketName, string path, CancellationToken token = default);
}

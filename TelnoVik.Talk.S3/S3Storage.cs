/*
 * Wraps one AmazonS3Client built from the configuration and used for every call. Write uploads the
 * stream as an object under the path and Delete removes the object at the path. Each throws
 * AmazonS3Exception when the response status is not the one expected.
 */
using System.Net;
using Amazon.S3;
using Amazon.S3.Model;

namespace TelnoVik.Talk.S3;

public class S3Storage : IS3Storage
{
    public S3Storage(S3Configuration configuration)
    {
        // Path-style addressing, as S3-compatible services at a custom URL may require.
        _client = new AmazonS3Client(configuration.AccessKey, configuration.SecretKey, new AmazonS3Config
        {
            ServiceURL = configuration.Url,
            ForcePathStyle = true,
        });
    }

    public async Task Write(Stream stream, string bucketName, string path, CancellationToken token = default)
    {
        var response = await _client.PutObjectAsync(new PutObjectRequest
        {
            BucketName = bucketName,
            Key = path,
            InputStream = stream,
        }, token);
        // Put counts as done only with 200; any other status, even another 2xx, is reported as a
        // failure.
        if (response.HttpStatusCode != HttpStatusCode.OK)
            throw new AmazonS3Exception($"Неожиданный StatusCode при записи объекта: {response.HttpStatusCode}");
    }

    public async Task Delete(string bucketName, string path, CancellationToken token = default)
    {
        var response = await _client.DeleteObjectAsync(new DeleteObjectRequest
        {
            BucketName = bucketName,
            Key = path,
        }, token);
        // Delete is checked for 204 No Content rather than 200.
        if (response.HttpStatusCode != HttpStatusCode.NoContent)
            throw new AmazonS3Exception($"Неожиданный StatusCode при удалении объекта: {response.HttpStatusCode}");
    }

    private readonly AmazonS3Client _client;
}

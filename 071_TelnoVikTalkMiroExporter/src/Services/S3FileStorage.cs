/*
 * Writes, reads, deletes, checks and lists objects in one S3-compatible bucket named in the
 * configuration. A single client built in the constructor serves every call, and each call uses
 * the given path as the object key. Write, Read, Delete and List throw AmazonS3Exception on an
 * unexpected HTTP status, while Exists returns false on client or service errors instead of
 * throwing.
 */
using System.Net;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using TelnoVik.Talk.MiroExporter.Configuration;

namespace TelnoVik.Talk.MiroExporter.Services;

public class S3FileStorage : IS3FileStorage
{
    public S3FileStorage(S3Configuration configuration)
    {
        _configuration = configuration;
        var accessKey = configuration.AccessKey;
        var secretKey = configuration.SecretKey;
        // ForcePathStyle puts the bucket name in the URL path under ServiceURL instead of in the
        // host name.
        _client = new AmazonS3Client(accessKey, secretKey, new AmazonS3Config()
        {
            ServiceURL = configuration.Url,
            ForcePathStyle = true,
        });
    }

    public async Task Write(string filePath, Stream fileStream)
    {
        var request = new PutObjectRequest()
        {
            BucketName = _configuration.BucketName,
            InputStream = fileStream,
            Key = filePath,
        };

        var response = await _client.PutObjectAsync(request);
        if (response.HttpStatusCode != HttpStatusCode.OK)
            throw new AmazonS3Exception($"Неожиданный StatusCode при записи объекта: {response.HttpStatusCode}");
    }

    public async Task<Stream> Read(string filePath)
    {
        var getObjectRequest = new GetObjectRequest()
        {
            BucketName = _configuration.BucketName,
            Key = filePath,
        };
        // The response is disposed when Read returns, so its body is first copied into a
        // MemoryStream that holds the whole object in memory.
        using var response = await _client.GetObjectAsync(getObjectRequest);
        if (response.HttpStatusCode != HttpStatusCode.OK)
            throw new AmazonS3Exception($"Неожиданный StatusCode при чтении объекта: {response.HttpStatusCode}");

        var memoryStream = new MemoryStream();
        await response.ResponseStream.CopyToAsync(memoryStream);
        // Rewinding lets the caller read the copy from its first byte.
        memoryStream.Seek(0, SeekOrigin.Begin);
        return memoryStream;
    }

    public async Task Delete(string filePath)
    {
        var deleteObjectRequest = new DeleteObjectRequest()
        {
            BucketName = _configuration.BucketName,
            Key = filePath,
        };

        var response = await _client.DeleteObjectAsync(deleteObjectRequest);
        // Only 204 No Content counts as success here; any other status, 200 included, throws.
        if (response.HttpStatusCode != HttpStatusCode.NoContent)
            throw new AmazonS3Exception($"Неожиданный StatusCode при удалении объекта: {response.HttpStatusCode}");
    }

    public async Task<bool> Exists(string filePath)
    {
        var getObjectMetadataRequest = new GetObjectMetadataRequest()
        {
            BucketName = _configuration.BucketName,
            Key = filePath,
        };

        // A missing key and a network failure both end up as false, because both surface as these
        // exception types.
        try
        {
            var response = await _client.GetObjectMetadataAsync(getObjectMetadataRequest);
            return response.HttpStatusCode == HttpStatusCode.OK;
        }
        catch (Exception e) when (e is AmazonClientException or AmazonServiceException)
        {
            return false;
        }
    }

    public async IAsyncEnumerable<string> List(string path)
    {
        // With MaxKeys 100, 250 matching keys take three requests returning 100, 100 and 50 keys,
        // each sent only as the caller enumerates further.
        ListObjectsV2Request request = new()
        {
            BucketName = _configuration.BucketName,
            Prefix = path,
            MaxKeys = 100,
        };
        while (true)
        {
            var response = await _client.ListObjectsV2Async(request);
            if (response.HttpStatusCode != HttpStatusCode.OK)
                throw new AmazonS3Exception($"Неожиданный StatusCode при получении списка объектов: {response.HttpStatusCode}");

            // A null object list ends the enumeration without error.
            if (response.S3Objects is null)
                yield break;

            foreach (var s3Object in response.S3Objects)
                yield return s3Object.Key;

            // The token is stored before the check so the next request resumes after the last key
            // returned; IsTruncated false or null stops paging.
            request.ContinuationToken = response.NextContinuationToken;
            if (response.IsTruncated != true)
                break;
        }
    }

    private readonly AmazonS3Client _client;
    private readonly S3Configuration _configuration;
}

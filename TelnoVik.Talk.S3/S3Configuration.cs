/*
 * Endpoint, credentials and bucket name used to build an S3 client.
 */
namespace TelnoVik.Talk.S3;

public class S3Configuration
{
    public string AccessKey { get; init; }
    public string SecretKey { get; init; }
    public string Url { get; init; }
    public string BucketName { get; init; }
}

/*
 * Stores audio in the S3 bucket named in SpeechCoreConfiguration. The storage client is created
 * once from the S3 settings, and every upload or delete uses the configured bucket with the
 * caller's path as the key.
 */
using JetBrains.Annotations;

using TelnoVik.Talk.S3;
using TelnoVik.Talk.SpeechCore.Common.Configuration;

namespace TelnoVik.Talk.SpeechCoreClient.Storage;

[UsedImplicitly]
public class S3SpeechCoreStorage : ISpeechCoreStorage
{
    public S3SpeechCoreStorage(SpeechCoreConfiguration speechCoreConfiguration, IS3StorageFactory s3StorageFactory)
    {
        _speechCoreConfiguration = speechCoreConfiguration;
        // Created in the constructor from the same S3 section whose BucketName is read on each
        // call.
        _s3Storage = s3StorageFactory.Create(speechCoreConfiguration.S3);
    }

    public async Task Upload(Stream audioStream, string path, CancellationToken token = default)
    {
        // The stream is passed through as it is; its position and disposal stay with the caller.
        await _s3Storage.Write(audioStream, _speechCoreConfiguration.S3.BucketName, path, token);
    }

    public async Task Delete(string path, CancellationToken token = default)
    {
        await _s3Storage.Delete(_speechCoreConfiguration.S3.BucketName, path, token);
    }

    private readonly SpeechCoreConfiguration _speechCoreConfiguration;
    private readonly IS3Storage _s3Storage;
}

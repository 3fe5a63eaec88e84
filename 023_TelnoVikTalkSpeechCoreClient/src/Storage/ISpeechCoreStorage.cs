/*
 * Internal storage used to upload audio streams to a path and delete them.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Storage;

internal interface ISpeechCoreStorage
{
    Task Upload(Stream audioStream, string path, CancellationToken token = default);
    Task Delete(string path, CancellationToken token = default);
}

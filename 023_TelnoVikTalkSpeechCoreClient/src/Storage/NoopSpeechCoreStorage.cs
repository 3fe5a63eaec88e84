/*
 * Storage implementation whose Upload and Delete finish at once without reading the stream or
 * touching any store.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Storage;

public class NoopSpeechCoreStorage : ISpeechCoreStorage
{
    public Task Upload(Stream audioStream, string path, CancellationToken token = default)
    {
        return Task.CompletedTask;
    }

    public Task Delete(string path, CancellationToken token = default)
    {
        return Task.CompletedTask;
    }
}

/*
 * Builds Talk API callback addresses for a task. The base address comes from the task's own
 * talkApiUri MetaInfo entry when there is one, and from configuration otherwise. The given path
 * then replaces the base's path.
 */
using TelnoVik.Talk.MiroExporter.Configuration;
using TelnoVik.Talk.MiroExporter.Models;

namespace TelnoVik.Talk.MiroExporter.Helpers;

internal static class TalkUrlHelper
{
    internal static string? GeTalkApiCallbackUrl(
        WorkerTask task,
        WorkerConfiguration configuration,
        string path)
    {
        var talkApiUrl = GetTalkApiUrl(task, configuration);

        // With no MetaInfo override and no configured base address, the result is null.
        if (talkApiUrl is null)
            return null;

        // Setting Path discards any path already in the base, so a base ending in /v1 combined
        // with UploadFilesPath gives the host plus /api/miro/exporter/upload.
        var urlBuilder = new UriBuilder(talkApiUrl)
        {
            Path = path,
        };

        return urlBuilder.ToString();
    }

    private static string? GetTalkApiUrl(WorkerTask task, WorkerConfiguration configuration)
    {
        if (task.MetaInfo is null)
            return configuration.TalkApiBaseUri;

        return task.MetaInfo.TryGetValue("talkApiUri", out var apiUrl)
            ? apiUrl
            : configuration.TalkApiBaseUri;
    }
}

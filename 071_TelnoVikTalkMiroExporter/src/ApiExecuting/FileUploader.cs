using Microsoft.AspNetCore.StaticFiles;

using RestSharp;

using TelnoVik.Talk.MiroExporter.Configuration;
using TelnoVik.Talk.MiroExporter.Models;
using TelnoVik.Talk.MiroExporter.Services;

namespace TelnoVik.Talk.MiroExporter.ApiExecuting;

public class FileUploader(WorkerConfiguration configuration) : IFileUploader
{
    private static readonly FileExtensionContentTypeProvider ContentTypeProvider = new();

    public async Task<UploadFileInfo> Upload(string url, string domainId, string userId, string fileName, Stream fileStream)
    {
        // The content type comes from the file extension; unknown extensions fall back to
        // application/octet-stream.
        if (!ContentTypeProvider.TryGetContentType(fileName, out var contentType))
            contentType = "application/octet-stream";

        using var client = new RestClient(url);
        // The parameters travel as multipart form fields next to the file, not as a URL-encoded
        // body.
        var request = new RestRequest("", Method.Post) { AlwaysMultipartFormData = true };
        request.AddHeader("X-Auth-Token", configuration.TalkInternalApiKey);
        request.AddParameter("domainId", domainId);
        request.AddParameter("userId", userId);
        request.AddFile("file", () => fileStream, fileName, contentType);
        var response = await client.ExecuteAsync<UploadFileInfo>(request);
        // A success status with an empty or unreadable body also fails, and the exception carries
        // the status code.
        if (!response.IsSuccessStatusCode || response.Data is null)
            throw new HttpRequestException($"Ошибка загрузки файла {fileName} в Толк. StatusCode: {response.StatusCode}", null, response.StatusCode);
        return response.Data;
    }
}

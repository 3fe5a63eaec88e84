/*
 * Uploads audio to Drive through a partial (patch) upload that the portal session authorizes.
 * Upload refreshes the session, opens an upload for an arbitrary document path, then sends the
 * stream in 8 MB parts through one pooled buffer. Delete only logs, so files uploaded here are not
 * removed.
 */
using System.Buffers;

using Drive2.Client;
using Drive2.Client.Core;
using Drive2.ServiceModel;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.KonturInfrastructure.Services;
using TelnoVik.Talk.SpeechCore.Common.Configuration;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Talk.SpeechCoreClient.Storage;

internal class DriveSpeechCoreStorage : ISpeechCoreStorage
{
    public DriveSpeechCoreStorage(SpeechCoreConfiguration speechCoreConfiguration, ILog vostokLog, IPortalSessionProviderFactory sessionProviderFactory, ILogger<DriveSpeechCoreStorage> logger)
    {
        _speechCoreConfiguration = speechCoreConfiguration;
        _vostokLog = vostokLog;
        _sessionProvider = sessionProviderFactory.CreateForPortalUser();
        _logger = logger;

        _drive2Client = InitDrive2Client();
    }

    public async Task Upload(Stream audioStream, string path, CancellationToken token = default)
    {
        try
        {
            // The AuthProvider lambda reads _currentPortalSession per request, so the session must
            // be stored before the Drive client is used.
            await UpdatePortalSession();
            var documentPath = DocumentPath.Arbitrary(path);

            // OkResult is the upload id, used for every part sent for this file.
            var uploadId = (await _drive2Client.PartialUploads.InitPatchAsync(new InitPatchUploadRequest(documentPath))).OkResult;
            await UploadParts(audioStream, uploadId, token);
        }
        catch (Exception e)
        {
            _sessionProvider.InvalidateSession();
            _logger.LogError(e, "Ошибка при загрузке контента в драйв");
            throw;
        }
    }

    /// <summary>
    /// Returns a completed task without contacting Drive; the path is only logged.
    /// </summary>
    public Task Delete(string path, CancellationToken token = default)
    {
        _logger.LogInformation("Файл {path} вне онпрема из драйва не удаляется", path);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Byte ranges are inclusive. A 20971520-byte stream read in full 8388608-byte chunks gives
    /// parts 0–8388607, 8388608–16777215 and 16777216–20971519; only the last carries the total
    /// 20971520.
    /// </summary>
    private async Task UploadParts(Stream audioStream, UploadId uploadId, CancellationToken token)
    {
        // ArrayPool may hand back a larger array, so reads are sliced to BufferSize.
        var buffer = ArrayPool<byte>.Shared.Rent(BufferSize);
        long fileOffset = 0;
        try
        {
            int bytesRead;
            // ReadAsync may return fewer bytes than asked for; offsets advance by bytesRead, so
            // short reads just make smaller parts.
            while ((bytesRead = await audioStream.ReadAsync(buffer.AsMemory(0, BufferSize), token)) > 0)
            {
                var segment = new ArraySegment<byte>(buffer, 0, bytesRead);
                var endOffset = fileOffset + bytesRead;
                // Uses audioStream.Length, so the stream must report its length; the final part is
                // the first whose end reaches it.
                var isLastPart = endOffset >= audioStream.Length;
                (await _drive2Client.PartialUploads.UploadPartAsync(new UploadPartRequest(
                    uploadId.Id,
                    new(fileOffset, fileOffset + bytesRead - 1, isLastPart ? endOffset : null),
                    segment
                ))).EnsureSuccess();
                fileOffset += bytesRead;
            }
        }
        finally
        {
            // Returned in finally so a failed part or cancellation does not leak the rented
            // buffer.
            ArrayPool<byte>.Shared.Return(buffer);
        }
    }

    private async Task UpdatePortalSession()
    {
        _currentPortalSession = await _sessionProvider.GetSession();
    }

    private IDrive2Client InitDrive2Client()
    {
        return Drive2Client.Get(new Uri(_speechCoreConfiguration.Drive2Url), new AuthProvider(() => _currentPortalSession), _vostokLog, () => KonturDomains);
    }

    /// <summary>
    /// Domain list given to the Drive client factory through a lambda.
    /// </summary>
    private static readonly List<string> KonturDomains = ["testportal.example", "portal.example", "api.testportal.example", "api.portal.example"];

    private const int BufferSize = 8 * 1024 * 1024; // 8 MB

    private readonly SpeechCoreConfiguration _speechCoreConfiguration;
    private readonly IDrive2Client _drive2Client;
    private readonly ILog _vostokLog;
    private readonly IPortalSessionProvider _sessionProvider;
    private readonly ILogger<DriveSpeechCoreStorage> _logger;

    private string? _currentPortalSession;
}

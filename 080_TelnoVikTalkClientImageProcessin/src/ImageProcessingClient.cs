/*
 * Sends image bytes to a remote image-processing service through the shared Talk API sender, with
 * one POST per operation. Each public method gets the same cached client configuration and wraps
 * the bytes in a MemoryStream that stays open until the awaited post finishes. It then checks the
 * response with EnsureSuccessful before returning the payload. Face finding and thumb hash return
 * deserialized values, while conversion returns the response stream.
 */
using Microsoft.Extensions.Logging;

using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Configuration;
using Talk.Platform.Client.Common.Entities;
using Talk.Platform.Client.Common.Requests.Stream;
using TelnoVik.Talk.Client.ImageProcessing.Configuration;
using TelnoVik.Talk.Client.ImageProcessing.Model;

namespace TelnoVik.Talk.Client.ImageProcessing;

internal class ImageProcessingClient : IImageProcessingClient
{
    public ImageProcessingClient(
        ImageProcessingServiceConfiguration serviceConfiguration,
        ITalkApiSender sender,
        ILogger<ImageProcessingClient> logger)
    {
        _sender = sender;
        _logger = logger;
        _serviceConfiguration = serviceConfiguration;
    }

    public async Task<FaceFinderResult?> FindFace(byte[] imageBytes, string contentType)
    {
        // Built once from ServiceUrl and ApiKey and then reused for every later call.
        var config = EnsureClientConfiguration();
#pragma warning disable IL2026
        using var memoryStream = new MemoryStream(imageBytes);
#pragma warning restore IL2026

        // The declared length equals the array length, e.g. a 2048-byte image is sent with length
        // 2048.
        var request = StreamRequest.Create(memoryStream, contentType, memoryStream.Length);
        var response = await _sender.Post<StreamRequest, FaceFinderResult>(config, "/api/face/find", request);
        // Runs before Response is read, so a failed call surfaces here rather than as a null
        // result, though Response itself can still be null.
        response.EnsureSuccessful(nameof(FindFace));
        return response.Response;
    }

    public async Task<string?> GetThumbHash(byte[] imageBytes, string contentType)
    {
        var config = EnsureClientConfiguration();
#pragma warning disable IL2026
        using var memoryStream = new MemoryStream(imageBytes);
#pragma warning restore IL2026

        var request = StreamRequest.Create(memoryStream, contentType, memoryStream.Length);
        var response = await _sender.Post<StreamRequest, string>(config, "/api/image/thumbHash", request);
        response.EnsureSuccessful(nameof(GetThumbHash));
        return response.Response;
    }

    public async Task<Stream?> ConvertImage(byte[] imageBytes, string contentType, ImageFormat format)
    {
        var config = EnsureClientConfiguration();
#pragma warning disable IL2026
        using var memoryStream = new MemoryStream(imageBytes);
#pragma warning restore IL2026

        var request = StreamRequest.Create(memoryStream, contentType, memoryStream.Length);
        var response = await _sender.Post(
            config,
            "/api/image/convert",
            request,
            asStream: true,
            queryParameters: [("format", format.ToString().ToLowerInvariant())]
        );

        // The error is logged before EnsureSuccessful, because the sender only returns it in the
        // response and the check below throws without this message.
        if (!response.IsSuccessful)
            _logger.LogWarning("Ошибка конвертирования изображения: {errorMessage}", response.Error);

        response.EnsureSuccessful(nameof(ConvertImage));
        return response.ResponseStream;
    }

    /// <summary>
    /// Lazily creates the endpoint settings with a fixed 60-second timeout that all three calls
    /// share; ??= keeps the first instance once it is set.
    /// </summary>
    private TalkApiClientConfiguration EnsureClientConfiguration()
        => _clientConfiguration ??=
               new TalkApiClientConfiguration(
                url: _serviceConfiguration.ServiceUrl,
                apiKey: _serviceConfiguration.ApiKey,
                timeout: TimeSpan.FromSeconds(60)
               );

    private readonly ITalkApiSender _sender;
    private readonly ILogger<ImageProcessingClient> _logger;
    private readonly ImageProcessingServiceConfiguration _serviceConfiguration;
    /// <summary>
    /// Null until the first request; because the client is registered as a singleton, this cache
    /// lives as long as the application does.
    /// </summary>
    private TalkApiClientConfiguration? _clientConfiguration;
}

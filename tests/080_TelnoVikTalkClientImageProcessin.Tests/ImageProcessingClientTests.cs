using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Exceptions;
using TelnoVik.Talk.Client.ImageProcessing.Extensions;
using TelnoVik.Talk.Client.ImageProcessing.Model;

namespace TelnoVik.Talk.Client.ImageProcessing.Tests;

/// <summary>
/// An image service on a loopback port: "converting" prefixes the body with the asked format;
/// webp is refused.
/// </summary>
public sealed class ImageServiceFixture : IAsyncLifetime
{
    private WebApplication _app = null!;

    public int Port { get; } = FreePort();

    public async Task InitializeAsync()
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls($"http://127.0.0.1:{Port}");
        _app = builder.Build();
        _app.MapPost("/api/image/convert", async (HttpContext context, string format) =>
        {
            if (format == "webp")
                return Results.StatusCode(500);
            using var body = new MemoryStream();
            await context.Request.Body.CopyToAsync(body);
            return Results.Bytes([..System.Text.Encoding.ASCII.GetBytes(format + ":"), ..body.ToArray()], "image/" + format);
        });
        await _app.StartAsync();
    }

    public async Task DisposeAsync() => await _app.DisposeAsync();

    private static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }
}

public class ImageProcessingClientTests(ImageServiceFixture service) : IClassFixture<ImageServiceFixture>
{
    private readonly IImageProcessingClient _client = Build(service.Port);

    private static IImageProcessingClient Build(int port)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ImageProcessing:ServiceUrl"] = $"http://127.0.0.1:{port}",
        }).Build();
        var services = new ServiceCollection().AddLogging().AddImageProcessingServiceSettings(configuration);
        new TalkClientCommonModule().ConfigureDependencies(services);
        new ImageProcessingModule().ConfigureDependencies(services);
        return services.BuildServiceProvider().GetRequiredService<IImageProcessingClient>();
    }

    [Fact]
    public async Task ConvertImage_returns_the_converted_stream()
    {
        await using var stream = await _client.ConvertImage([1, 2, 3], "image/heic", ImageFormat.Jpeg);

        using var read = new MemoryStream();
        await stream!.CopyToAsync(read);
        Assert.Equal([..System.Text.Encoding.ASCII.GetBytes("jpeg:"), 1, 2, 3], read.ToArray());
    }

    [Fact]
    public async Task ConvertImage_refused_by_the_service_throws()
    {
        await Assert.ThrowsAsync<TalkApiException>(() => _client.ConvertImage([1], "image/heic", ImageFormat.WebP));
    }
}

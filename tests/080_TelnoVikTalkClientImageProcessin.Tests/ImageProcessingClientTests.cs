/*
 * Tests the image processing client against an in-process web server held in a static field, so it
 * starts once and is shared by all tests. Each test instance builds its own client from the
 * server's first URL. The tests send one generated PNG to read its size, face rectangle and thumb
 * hash and to convert it, and they also check that non-image bytes are rejected.
 */
using ImageProcessingStandIn;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SkiaSharp;
using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Exceptions;
using TelnoVik.Talk.Client.ImageProcessing.Extensions;
using TelnoVik.Talk.Client.ImageProcessing.Model;

namespace TelnoVik.Talk.Client.ImageProcessing.Tests;

public class ImageProcessingClientTests
{
    /// <summary>
    /// Port 0 asks the OS for a free port; Build reads the bound address back from StandIn.Urls.
    /// </summary>
    private static readonly WebApplication StandIn = ImageProcessingStandInServer.Start("http://127.0.0.1:0");

    /// <summary>A 40x20 PNG: red high on the left, green rising downwards, blue from x * y.</summary>
    private static readonly byte[] Png = MakePng();

    private readonly IImageProcessingClient _client = Build();

    private static IImageProcessingClient Build()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ImageProcessing:ServiceUrl"] = StandIn.Urls.First(),
        }).Build();
        var services = new ServiceCollection().AddLogging().AddImageProcessingServiceSettings(configuration);
        new TalkClientCommonModule().ConfigureDependencies(services);
        new ImageProcessingModule().ConfigureDependencies(services);
        return services.BuildServiceProvider().GetRequiredService<IImageProcessingClient>();
    }

    private static byte[] MakePng()
    {
        using var bitmap = new SKBitmap(40, 20);
        // Red is 220 for x < 20 and 20 from x = 20 on. Green is y * 255 / 20 in integer math, so y
        // = 19 gives 242. Blue is x * y cast to byte, which wraps: x = 39, y = 19 gives 741 − 512
        // = 229.
        for (var y = 0; y < 20; y++)
            for (var x = 0; x < 40; x++)
                bitmap.SetPixel(x, y, new SKColor((byte)(x < 20 ? 220 : 20), (byte)(y * 255 / 20), (byte)(x * y)));
        // PNG is lossless, so the service receives exactly these pixel values.
        using var data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
        return data.ToArray();
    }

    [Fact]
    public async Task FindFace_reads_the_image_size_and_face()
    {
        var result = await _client.FindFace(Png, "image/png");

        Assert.Equal((40, 20), (result!.Width, result.Height));
        Assert.Equal(new FaceRectangle(15, 5, 10, 10), result.Face);
    }

    [Fact]
    public async Task GetThumbHash_returns_the_images_thumb_hash()
    {
        // The reference ThumbHash encoder (npm thumbhash, rgbaToThumbHash) gives this for the same pixels.
        Assert.Equal("3PgNZKBsdIlwiIiGiIafh/nohw==", await _client.GetThumbHash(Png, "image/png"));
    }

    [Fact]
    public async Task ConvertImage_returns_the_image_in_the_asked_format()
    {
        // The returned stream is decoded with SKCodec to confirm that the format is JPEG and the
        // 40x20 size is kept.
        await using var stream = await _client.ConvertImage(Png, "image/png", ImageFormat.Jpeg);

        using var codec = SKCodec.Create(stream);
        Assert.Equal((SKEncodedImageFormat.Jpeg, 40, 20), (codec.EncodedFormat, codec.Info.Width, codec.Info.Height));
    }

    [Fact]
    public async Task ConvertImage_of_bytes_that_are_no_image_throws()
    {
        // Three bytes declared as image/heic are no image, and the client surfaces the service's
        // failure as TalkApiException.
        await Assert.ThrowsAsync<TalkApiException>(() => _client.ConvertImage([1, 2, 3], "image/heic", ImageFormat.Jpeg));
    }
}

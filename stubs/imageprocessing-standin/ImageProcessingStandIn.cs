// Stand-in for the image processing service that 080 calls: POST /api/face/find, /api/image/thumbHash and
// /api/image/convert?format=png|jpeg|webp, each with the image as the raw request body. SkiaSharp decodes and encodes;
// the thumb hash is the exporter's (071) ThumbHash (base64, as text) of the image scaled to fit 100x100. Face finding is not
// rebuilt: the "face" is the centred square of half the image's shorter side. An image SkiaSharp can't decode gets 400.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using SkiaSharp;
using TelnoVik.Talk.MiroExporter.Utilities;

namespace ImageProcessingStandIn;

public static class ImageProcessingStandInServer
{
    public static async Task Main(string[] args)
    {
        var port = args.SkipWhile(a => a != "--port").Skip(1).FirstOrDefault() ?? Environment.GetEnvironmentVariable("PORT") ?? "5113";
        await Start($"http://127.0.0.1:{port}").WaitForShutdownAsync();
    }

    /// <summary>Starts listening on the given url (port 0 picks a free one); the bound address is in <c>Urls</c>.</summary>
    public static WebApplication Start(string url)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        var app = builder.Build();

        app.MapPost("/api/face/find", async (HttpRequest request) =>
        {
            using var codec = SKCodec.Create(new SKMemoryStream(await ReadBody(request)));
            if (codec == null)
                return NotAnImage();
            var (width, height) = (codec.Info.Width, codec.Info.Height);
            var side = Math.Min(width, height) / 2;
            return Results.Json(new { width, height, face = new { x = (width - side) / 2, y = (height - side) / 2, width = side, height = side } });
        });
        app.MapPost("/api/image/thumbHash", async (HttpRequest request) =>
        {
            try
            {
                return Results.Text(ImageUtilities.GetImageThumbHash(ImageUtilities.ScaleImage(await ReadBody(request), 100, 100)));
            }
            catch (ArgumentException)
            {
                return NotAnImage();
            }
        });
        app.MapPost("/api/image/convert", async (HttpRequest request, string format) =>
        {
            if (!Enum.TryParse<SKEncodedImageFormat>(format, true, out var target))
                return Results.Json(new { errorCode = "BadRequest", errorMessage = $"Unknown format {format}" }, statusCode: 400);
            using var bitmap = SKBitmap.Decode(await ReadBody(request));
            if (bitmap == null)
                return NotAnImage();
            using var data = bitmap.Encode(target, 90);
            return Results.Bytes(data.ToArray(), "image/" + format);
        });

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    private static async Task<byte[]> ReadBody(HttpRequest request)
    {
        using var body = new MemoryStream();
        await request.Body.CopyToAsync(body);
        return body.ToArray();
    }

    private static IResult NotAnImage() => Results.Json(new { errorCode = "BadRequest", errorMessage = "The body is not an image" }, statusCode: 400);
}

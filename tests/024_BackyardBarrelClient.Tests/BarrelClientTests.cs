using System.Net;
using System.Net.Sockets;
using System.Text;
using Backyard.Barrel.Integration;

namespace Backyard.Barrel.Client.Tests;

/// <summary>
/// A local HTTP server answering each request with the handler's status and body, and keeping what it received.
/// </summary>
public sealed class BarrelServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Func<HttpListenerRequest, string, (int Status, string Body, Action<HttpListenerResponse>? Headers)> _handler;

    public BarrelServer(Func<HttpListenerRequest, string, (int, string, Action<HttpListenerResponse>?)> handler)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _handler = handler;
        _listener.Prefixes.Add(Url);
        _listener.Start();
        _ = Task.Run(Serve);
    }

    public string Url { get; }
    public List<(string Method, string Url, string Body, WebHeaderCollection Headers)> Requests { get; } = new();

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            var context = await _listener.GetContextAsync();
            var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            Requests.Add((context.Request.HttpMethod, context.Request.RawUrl!, body, (WebHeaderCollection)context.Request.Headers));
            var (status, responseBody, headers) = _handler(context.Request, body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            headers?.Invoke(context.Response);
            var bytes = Encoding.UTF8.GetBytes(responseBody);
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}

public class BarrelClientTests
{
    private static BarrelClient Client(BarrelServer server) =>
        new(new DefaultBarrelClientConfiguration { Host = server.Url, ContainerName = "talk files", ApiKey = "key-1" });

    [Fact]
    public async Task Upload_PostsMultipartToBlobPath_WithKeyAndOverwrite()
    {
        using var server = new BarrelServer((_, _) => (200, """{"storedItems":[{"path":"/docs/a.txt","size":5,"contentType":"text/plain"}]}""", null));
        using var client = Client(server);

        var result = await client.UploadFileAsync(new MemoryStream("hello"u8.ToArray()), "docs", "a.txt",
            new Dictionary<string, string> { ["author"] = "ann" }, overwrite: true);

        Assert.Equal("/docs/a.txt", result.StoredItems.Single().Path);
        var request = Assert.Single(server.Requests);
        Assert.Equal(("POST", "/api/blob/talk+files/docs?overwrite=true"), (request.Method, request.Url));
        Assert.Equal("key-1", request.Headers["x-api-key"]);
        Assert.Equal("barrel", request.Headers["X-Singular-Service"]);
        Assert.Contains("ann", request.Body);
        Assert.Contains("hello", request.Body);
    }

    [Fact]
    public async Task RangeDownload_SendsRangeHeader_AndReportsContentRange()
    {
        using var server = new BarrelServer((_, _) => (206, "llo", r => r.Headers.Add("Content-Range", "bytes 2-4/5")));
        using var client = Client(server);

        var result = await client.DownloadFileAsync("docs/a.txt", new RangeValue(2, 4));

        using (var reader = new StreamReader(result.Content))
            Assert.Equal("llo", await reader.ReadToEndAsync());
        Assert.Equal((2L, 4L, 5L), (result.Range.From, result.Range.To, result.Range.Length));
        Assert.Equal("bytes=2-4", server.Requests.Single().Headers["Range"]);
    }

    [Fact]
    public async Task NotFound_IsNullOnlyForServiceError_OtherFailuresThrow()
    {
        using var server = new BarrelServer((request, _) => request.RawUrl!.EndsWith("missing")
            ? (404, """{"requestId":"r1","message":"not found"}""", null)
            : (404, "<html>proxy</html>", null));
        using var client = Client(server);

        Assert.Null(await client.GetFileAsync("missing"));
        Assert.Null(await client.DownloadFileAsync("missing"));
        var error = await Assert.ThrowsAsync<BarrelClientException>(() => client.GetFileAsync("other"));
        Assert.Contains("proxy", error.Message);
    }
}

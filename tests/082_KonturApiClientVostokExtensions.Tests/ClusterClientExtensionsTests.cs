/*
 * Tests the cluster client extensions that turn responses into client results. The server is
 * LocalServer, an HttpListener on a free loopback port that xUnit shares across the test class as
 * a class fixture. LocalServer answers five fixed paths: items echoes a posted body with 201 only
 * for a JSON content type, missing returns a JSON error body with 404, empty returns 204, slow
 * waits two seconds, and file returns a plain text attachment. Each test builds a ClusterClient,
 * calls one path, and converts the response with ToClientResult or ToClientStreamResult using a
 * JsonContentSerializer.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Kontur.Api.Client.Vostok.Extensions;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Transport;
using Vostok.Logging.Abstractions;

namespace KonturApiClientVostokExtensions.Tests;

/// <summary>
/// The body posted to items and read back from the echoed response.
/// </summary>
public class Item
{
    public string Name { get; set; }
    public int Count { get; set; }
}

/// <summary>A local HTTP server on 127.0.0.1 answering a few fixed routes.</summary>
public sealed class LocalServer : IDisposable
{
    private readonly HttpListener listener = new();

    public LocalServer()
    {
        // The probe binds port 0 to learn a free port and stops at once, releasing it for
        // HttpListener.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        listener.Start();
        // The accept loop runs in the background for the fixture's lifetime.
        _ = Task.Run(Loop);
    }

    public int Port { get; }

    public Uri Url => new($"http://127.0.0.1:{Port}/");

    private async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            // Any accept failure ends the loop, including the one raised when Dispose closes the
            // listener.
            try { context = await listener.GetContextAsync(); }
            catch { return; }
            // Each request is handled on its own task, so the two-second slow route does not hold
            // up other requests.
            _ = Task.Run(() => Handle(context));
        }
    }

    private static async Task Handle(HttpListenerContext context)
    {
        var response = context.Response;
        var path = context.Request.Url!.AbsolutePath;
        string body = null;
        // A path outside these cases keeps HttpListener's default status of 200 and gets no body.
        switch (path)
        {
            case "/items":
                // The request body becomes the response body, so a posted item comes back
                // unchanged.
                body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                // The content type must equal application/json exactly to get 201; any other value
                // gives 415.
                response.StatusCode = context.Request.ContentType == "application/json" ? 201 : 415;
                response.Headers["X-Kontur-Trace-Id"] = "trace-1";
                break;
            case "/missing":
                response.StatusCode = 404;
                body = "{\"statusCode\":404,\"error\":{\"code\":\"itemNotFound\",\"message\":\"no such item\"}}";
                break;
            case "/empty":
                response.StatusCode = 204;
                break;
            case "/slow":
                // Two seconds exceeds the 300 ms timeout that the failure theory passes for this
                // path.
                await Task.Delay(2000);
                response.StatusCode = 200;
                body = "{}";
                break;
            case "/file":
                response.StatusCode = 200;
                response.ContentType = "text/plain";
                // The quoted filename in this header is what the stream result is expected to
                // report as FileName.
                response.Headers["Content-Disposition"] = "attachment; filename=\"report.txt\"";
                body = "file body";
                break;
        }

        // Routes that set no body, such as empty, close the response with no content.
        if (body != null)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            await response.OutputStream.WriteAsync(bytes);
        }

        response.Close();
    }

    public void Dispose() => listener.Close();
}

public class ClusterClientExtensionsTests : IClassFixture<LocalServer>
{
    private readonly LocalServer server;
    private readonly JsonContentSerializer serializer = new();

    public ClusterClientExtensionsTests(LocalServer server) => this.server = server;

    /// <summary>
    /// Client takes zero or more replicas. With none, the cluster has no replica to call, which the
    /// unreachable case relies on.
    /// </summary>
    private static IClusterClient Client(params Uri[] replicas) =>
        new ClusterClient(new SilentLog(), c =>
        {
            c.ClusterProvider = new FixedClusterProvider(replicas);
            c.SetupUniversalTransport();
            // Five seconds applies to calls that pass no timeout of their own.
            c.DefaultTimeout = TimeSpan.FromSeconds(5);
        });

    [Fact]
    public async Task Post_sends_serialized_body_and_maps_success_with_trace_id()
    {
        var result = (await Client(server.Url).PostAsync(new Uri("items", UriKind.Relative), serializer, new Item { Name = "pen", Count = 2 }))
            .ToClientResult<Item>(serializer);

        // A 201 from items maps to success. The trace id comes from the response header, and the
        // response is the echoed item.
        Assert.Equal(201, result.StatusCode);
        Assert.Equal("trace-1", result.TraceId);
        Assert.Equal("pen", result.Response.Name);
        Assert.Equal(2, result.Response.Count);
    }

    [Fact]
    public async Task No_content_is_success_with_default_value()
    {
        // A 204 with no body still counts as success; Response holds Item's default value, null.
        var result = (await Client(server.Url).GetAsync(new Uri("empty", UriKind.Relative))).ToClientResult<Item>(serializer);

        Assert.Equal(204, result.StatusCode);
        Assert.Null(result.Response);
    }

    [Theory]
    [InlineData("missing", 5000, 404, "itemNotFound")]
    [InlineData("slow", 300, 504, "client:requestTimeout")]
    [InlineData("unreachable", 5000, 503, "client:serviceUnavailable")]
    public async Task Failures_map_to_status_and_error_code(string path, int timeoutMs, int expectedStatus, string expectedCode)
    {
        // unreachable builds a client with no replicas, so no request reaches the server and the
        // result is expected as 503 with client:serviceUnavailable.
        var client = path == "unreachable" ? Client() : Client(server.Url);

        // SingleReplica makes the call go to one replica, and the per-call timeout overrides the
        // five-second default.
        var result = (await client.GetAsync(new Uri(path, UriKind.Relative), TimeSpan.FromMilliseconds(timeoutMs), Strategy.SingleReplica))
            .ToClientResult<Item>(serializer);

        Assert.Equal(expectedStatus, result.StatusCode);
        Assert.Equal(expectedCode, result.Error.Code);
    }

    [Fact]
    public async Task Unreadable_body_gives_deserialization_error()
    {
        // file returns plain text that is no JSON, so the status stays 200 while the error code
        // reports the failed deserialization.
        var result = (await Client(server.Url).GetAsync(new Uri("file", UriKind.Relative))).ToClientResult<Item>(serializer);

        Assert.Equal(200, result.StatusCode);
        Assert.Equal("client:deserializationFailed", result.Error.Code);
    }

    [Fact]
    public async Task Stream_result_reads_body_and_file_name()
    {
        var client = new ClusterClient(new SilentLog(), c =>
        {
            c.ClusterProvider = new FixedClusterProvider(server.Url);
            // UseResponseStreaming returns true for every request, so the response body arrives as
            // a stream for ToClientStreamResult.
            c.SetupUniversalTransport(new UniversalTransportSettings { UseResponseStreaming = _ => true });
        });

        // The result is IDisposable and is disposed at the end of the test, after its stream has
        // been read.
        using var result = (await client.GetAsync(new Uri("file", UriKind.Relative))).ToClientStreamResult(serializer);

        Assert.Equal("report.txt", result.Response.FileName);
        Assert.Equal("text/plain", result.Response.ContentType);
        Assert.Equal("file body", await new StreamReader(result.Response.Stream).ReadToEndAsync());
    }
}

/*
 * A shared xUnit class fixture. It launches three node processes through NodeStandIn: s3rver with
 * its bucket and data folder, and the Miro and Talk API servers. It then hosts the exporter's
 * Program in WebApplicationFactory, with the Miro, Talk and S3 settings pointed at their ports.
 * Tests reach the app through Client and its services through Factory, and the Talk server keeps
 * its files under TalkDataDir.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using TelnoVik.Talk.MiroExporter;
using TelnoVik.Talk.Tests.Shared;

namespace TelnoVik.Talk.MiroExporter.Tests;

/// <summary>
/// Starts s3rver and the Miro and Talk API stand-ins (node, from stubs/) on free ports, then the exporter's own
/// Program on a test server pointed at them. Needs node and stubs/s3rver/node_modules (npm ci).
/// </summary>
public sealed class StandInsFixture : IAsyncLifetime
{
    public const string Bucket = "miro-export";
    public const string TalkApiKey = "test-internal-api-key";

    private readonly List<NodeStandIn> _standIns = [];
    /// <summary>
    /// One temporary folder per fixture holds the S3 and Talk data, and DisposeAsync deletes it
    /// with everything inside.
    /// </summary>
    private readonly string _dataDir = Directory.CreateTempSubdirectory("miro-exporter-tests").FullName;

    public static string RepoRoot => NodeStandIn.RepoRoot;
    public string TalkDataDir => Path.Combine(_dataDir, "talk");
    public WebApplicationFactory<Program> Factory { get; private set; } = null!;
    public HttpClient Client { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        // s3rver is started by its start.js with the port, bucket name and storage folder as
        // arguments, so the bucket exists before the app starts.
        var s3 = await NodeStandIn.Start("s3rver", script: "start.js", arguments: port => [port.ToString(), Bucket, Path.Combine(_dataDir, "s3")]);
        var miro = await NodeStandIn.Start("miro-standin");
        var talk = await NodeStandIn.Start("talk-api-standin", new() { ["TALK_INTERNAL_API_KEY"] = TalkApiKey, ["DATA_DIR"] = TalkDataDir });
        // Collected so that DisposeAsync can stop each process after the app has shut down.
        _standIns.AddRange([s3, miro, talk]);
        // The ports are copied into locals so the settings callback below uses these values.
        var (s3Port, miroPort, talkPort) = (s3.Port, miro.Port, talk.Port);

        Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
            .UseSetting("Miro:ApiMiroBoardsUri", $"http://127.0.0.1:{miroPort}/v2/boards")
            .UseSetting("Miro:ApiMiroAuthUri", $"http://127.0.0.1:{miroPort}/v1/oauth/token")
            .UseSetting("Worker:TalkApiBaseUri", $"http://127.0.0.1:{talkPort}")
            .UseSetting("Worker:TalkInternalApiKey", TalkApiKey)
            .UseSetting("S3:Url", $"http://127.0.0.1:{s3Port}")
            .UseSetting("S3:BucketName", Bucket));
        Client = Factory.CreateClient();
    }

    public async Task DisposeAsync()
    {
        // The app is disposed first, while the servers it calls are still running, and the
        // temporary data is deleted last.
        await Factory.DisposeAsync();
        foreach (var standIn in _standIns)
            await standIn.DisposeAsync();
        Directory.Delete(_dataDir, true);
    }
}

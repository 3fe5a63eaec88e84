using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using TelnoVik.Talk.MiroExporter;

namespace TelnoVik.Talk.MiroExporter.Tests;

/// <summary>
/// Starts s3rver and the Miro and Talk API stand-ins (node, from stubs/) on free ports, then the exporter's own
/// Program on a test server pointed at them. Needs node and stubs/s3rver/node_modules (npm ci).
/// </summary>
public sealed class StandInsFixture : IAsyncLifetime
{
    public const string Bucket = "miro-export";
    public const string TalkApiKey = "test-internal-api-key";

    private readonly List<Process> _processes = [];
    private readonly string _dataDir = Directory.CreateTempSubdirectory("miro-exporter-tests").FullName;

    public static string RepoRoot { get; } = FindRepoRoot();
    public string TalkDataDir => Path.Combine(_dataDir, "talk");
    public WebApplicationFactory<Program> Factory { get; private set; } = null!;
    public HttpClient Client { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        var (s3Port, miroPort, talkPort) = (FreePort(), FreePort(), FreePort());
        Start("stubs/s3rver/start.js", [s3Port.ToString(), Bucket, Path.Combine(_dataDir, "s3")], []);
        Start("stubs/miro-standin/server.js", [], new() { ["PORT"] = miroPort.ToString() });
        Start("stubs/talk-api-standin/server.js", [], new() { ["PORT"] = talkPort.ToString(), ["TALK_INTERNAL_API_KEY"] = TalkApiKey, ["DATA_DIR"] = TalkDataDir });
        foreach (var port in new[] { s3Port, miroPort, talkPort })
            await WaitListening(port);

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
        await Factory.DisposeAsync();
        foreach (var process in _processes)
        {
            process.Kill(true);
            await process.WaitForExitAsync();
        }
        Directory.Delete(_dataDir, true);
    }

    private void Start(string script, string[] args, Dictionary<string, string> environment)
    {
        var startInfo = new ProcessStartInfo("node") { WorkingDirectory = RepoRoot };
        startInfo.ArgumentList.Add(Path.Combine(RepoRoot, script));
        foreach (var arg in args)
            startInfo.ArgumentList.Add(arg);
        foreach (var (key, value) in environment)
            startInfo.Environment[key] = value;
        _processes.Add(Process.Start(startInfo)!);
    }

    private static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    private static async Task WaitListening(int port)
    {
        for (var attempt = 0; ; attempt++)
        {
            try
            {
                using var client = new TcpClient();
                await client.ConnectAsync(IPAddress.Loopback, port);
                return;
            }
            catch (SocketException) when (attempt < 100)
            {
                await Task.Delay(100);
            }
        }
    }

    private static string FindRepoRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Program.slnx")))
            dir = dir.Parent ?? throw new DirectoryNotFoundException("Program.slnx not found above the test folder");
        return dir.FullName;
    }
}

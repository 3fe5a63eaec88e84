using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Backyard.Data.MongoDb;
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Talk.KonturInfrastructure.Services;
using TelnoVik.Talk.SpeechCore.Common.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript;
using TelnoVik.Talk.SpeechCore.Transcript.Extensions;
using TelnoVik.Talk.Common.Extensions;
using Vostok.Logging.Abstractions;
using Xunit;

namespace TelnoVik.Talk.SpeechCoreClient.Tests;

[DependsOn(typeof(TranscriptModule), typeof(SpeechCoreClientModule))]
public class TestModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
    }
}

/// <summary>
/// Starts the Drive2 and SpeechCore stand-ins (node, stubs/) on free ports and the SpeechCore client module on
/// MongoDB (the mongo stand-in on 127.0.0.1:27017, or MONGO_URL), with a fixed portal session; TModule names the
/// modules under test.
/// </summary>
public sealed class SpeechCoreFixture<TModule> : IAsyncLifetime where TModule : IModule, new()
{
    private readonly List<Process> processes = [];

    public IServiceProvider Services { get; private set; } = null!;
    public int Drive2Port { get; private set; }

    public async Task InitializeAsync()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "Program.slnx")))
            root = root.Parent ?? throw new DirectoryNotFoundException("Program.slnx not found above the test folder");
        Drive2Port = FreePort();
        var speechCorePort = FreePort();
        Start(root.FullName, "stubs/drive2-standin/server.js", Drive2Port, new());
        Start(root.FullName, "stubs/speechcore-standin/server.js", speechCorePort, new() { ["DRIVE2_URL"] = $"http://127.0.0.1:{Drive2Port}/drive/" });
        await WaitListening(Drive2Port);
        await WaitListening(speechCorePort);

        var mongo = Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true";
        var database = mongo.Replace("/?", $"/speechcore_tests_{Guid.NewGuid():N}?");
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = database,
            ["SpeechCoreSettings:ServiceAuthorPortalUserId"] = Guid.NewGuid().ToString(),
            ["SpeechCoreSettings:ServiceUrl"] = $"http://127.0.0.1:{speechCorePort}/",
            ["SpeechCoreSettings:Drive2"] = $"http://127.0.0.1:{Drive2Port}/drive/",
            ["SpeechCoreSettings:S3:Url"] = "http://127.0.0.1:1/",
            ["SpeechCoreSettings:PostProcessor:Pcr:Enabled"] = "true",
            ["SpeechCoreSettings:PostProcessor:Pcr:Timeout"] = "00:00:10",
            ["SpeechCoreSettings:PostProcessor:Pcr:AlgorithmName"] = "pcr",
            ["SpeechCoreSettings:PostProcessor:Itn:Enabled"] = "true",
            ["SpeechCoreSettings:PostProcessor:Itn:Timeout"] = "00:00:10",
            ["SpeechCoreSettings:PostProcessor:Itn:AlgorithmName"] = "itn",
            ["PortalService:PortalApiKey"] = "test-api-key",
        }).Build();
        var services = new ServiceCollection().AddLogging()
            .AddMongoDbContext(database)
            .AddTranscriptMongoDbContext(configuration)
            .AddSpeechCoreSettings(configuration)
            .AddOptions<PortalServiceConfiguration>(configuration, PortalServiceConfiguration.SectionName)
            .AddSingleton<ILog>(new SilentLog());
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TModule>();
        services.AddSingleton<IPortalSessionProviderFactory, FixedSession>();
        Services = services.BuildServiceProvider();
    }

    public async Task DisposeAsync()
    {
        foreach (var process in processes)
        {
            process.Kill(true);
            await process.WaitForExitAsync();
        }
    }

    private void Start(string root, string script, int port, Dictionary<string, string> environment)
    {
        var startInfo = new ProcessStartInfo("node") { WorkingDirectory = root };
        startInfo.ArgumentList.Add(script);
        startInfo.ArgumentList.Add("--port");
        startInfo.ArgumentList.Add(port.ToString());
        foreach (var (key, value) in environment)
            startInfo.Environment[key] = value;
        processes.Add(Process.Start(startInfo)!);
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

    private class FixedSession : IPortalSessionProviderFactory, IPortalSessionProvider
    {
        public IPortalSessionProvider CreateForPortalUser() => this;
        public Task<string> GetSession() => Task.FromResult("test-session");
        public void InvalidateSession()
        {
        }
    }
}

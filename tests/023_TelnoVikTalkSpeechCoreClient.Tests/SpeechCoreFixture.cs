/*
 * Builds the provider that the SpeechCore tests share. It starts the Drive2 node service, then the
 * SpeechCore one pointed at Drive2's URL, builds configuration from their ports and a fresh
 * MongoDB database, configures TModule's modules and then overrides the portal session factory
 * with FixedSession before building. DisposeAsync stops both processes. TestModule adds nothing
 * itself and only names the transcript and client modules it depends on.
 */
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
using TelnoVik.Talk.Tests.Shared;
using Vostok.Logging.Abstractions;
using Xunit;

namespace TelnoVik.Talk.SpeechCoreClient.Tests;

/// <summary>
/// Has no registrations of its own; configuring it brings in the two modules named here.
/// </summary>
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
    private readonly List<NodeStandIn> standIns = [];

    /// <summary>
    /// Null until InitializeAsync has run.
    /// </summary>
    public IServiceProvider Services { get; private set; } = null!;
    public int Drive2Port { get; private set; }

    public async Task InitializeAsync()
    {
        var drive2 = await NodeStandIn.Start("drive2-standin");
        Drive2Port = drive2.Port;
        // Drive2 is started first because the SpeechCore process receives its URL through
        // DRIVE2_URL.
        var speechCore = await NodeStandIn.Start("speechcore-standin", new() { ["DRIVE2_URL"] = $"http://127.0.0.1:{Drive2Port}/drive/" });
        var speechCorePort = speechCore.Port;
        // Listed so that DisposeAsync stops both processes.
        standIns.AddRange([drive2, speechCore]);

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
        // The common MongoDB context takes the connection string directly, while the transcript
        // context reads it from configuration.
        var services = new ServiceCollection().AddLogging()
            .AddMongoDbContext(database)
            .AddTranscriptMongoDbContext(configuration)
            .AddSpeechCoreSettings(configuration)
            .AddOptions<PortalServiceConfiguration>(configuration, PortalServiceConfiguration.SectionName)
            .AddSingleton<ILog>(new SilentLog());
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TModule>();
        // Registered after the modules, so this last registration is the one GetRequiredService
        // resolves, and the tests never sign in to a portal.
        services.AddSingleton<IPortalSessionProviderFactory, FixedSession>();
        Services = services.BuildServiceProvider();
    }

    public async Task DisposeAsync()
    {
        foreach (var standIn in standIns)
            await standIn.DisposeAsync();
    }

    /// <summary>
    /// Acts as both factory and provider, always returns "test-session", and ignores invalidation.
    /// </summary>
    private class FixedSession : IPortalSessionProviderFactory, IPortalSessionProvider
    {
        public IPortalSessionProvider CreateForPortalUser() => this;
        public Task<string> GetSession() => Task.FromResult("test-session");
        public void InvalidateSession()
        {
        }
    }
}

/*
 * Integration tests of the DLP requirement checker against a fresh MongoDB database. Each test
 * stores a domain whose DLP feature chooses one conference event kind and one chat event kind,
 * then asks the checker whether an event should go out for that domain. The provider is built once
 * per class and shared, so every test adds its own domain under a new Guid. Build sets
 * TestModule.Configuration before Configure runs, as ConfigureDependencies reads it.
 */
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Dlp.Common.Models;
using TelnoVik.Talk.Dlp.Common.Services;
using TelnoVik.Talk.MongoDb.Extensions;
using DlpFeature = TelnoVik.Talk.Platform.UserDomains.Domain.DlpFeature;
using DomainFeatures = TelnoVik.Talk.Platform.UserDomains.Domain.DomainFeatures;
using UserDomain = TelnoVik.Talk.Platform.UserDomains.Domain.UserDomain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using DomainChatDlpEventType = TelnoVik.Talk.Platform.UserDomains.Domain.ChatDlpEventType;
using DomainDlpEventType = TelnoVik.Talk.Platform.UserDomains.Domain.DlpEventType;

namespace TelnoVik.Talk.Dlp.Common.Tests;

/// <summary>
/// Brings in the DLP common module. It registers the database context, an in-memory cache and
/// domain cache settings from the static Configuration.
/// </summary>
[DependsOn(typeof(DlpCommonModule))]
public class TestModule : IModule
{
    public static IConfiguration Configuration = null!;

    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddMongoDbContext(Configuration)
                    .AddMemoryCache()
                    .AddSingleton<ITalkInMemoryCache, TalkInMemoryCache>()
                    .AddDomainCacheSettings(Configuration, 5d);
    }
}

/// <summary>
/// Needs the mongo stand-in on 127.0.0.1:27017.
/// </summary>
public class DlpRequirementCheckerTests
{
    /// <summary>
    /// Static, so the database is created once per test class. Its name carries an eight-character
    /// Guid fragment to keep runs apart.
    /// </summary>
    private static readonly IServiceProvider Services = Build();

    private static IServiceProvider Build()
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "dlp_tests_" + Guid.NewGuid().ToString("N")[..8]
        };
        TestModule.Configuration = new ConfigurationBuilder()
                                   .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                                   .Build();
        var services = new ServiceCollection().AddLogging();
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Stores a domain whose DLP feature selects only RecordingStarted among conference events and
    /// MessageSent among chat events. dlpActive sets whether the feature is on. Returns the id the
    /// checker looks the domain up by.
    /// </summary>
    private static async Task<string> AddDomain(bool dlpActive)
    {
        var domain = new UserDomain
        {
            Id = Guid.NewGuid().ToString(),
            Title = "dlp",
            Features = new DomainFeatures
            {
                Dlp = new DlpFeature
                {
                    IsActive = dlpActive,
                    EventTypes = [DomainDlpEventType.RecordingStarted],
                    ChatEventTypes = [DomainChatDlpEventType.MessageSent],
                }
            }
        };
        await Services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain.Id;
    }

    [Theory]
    [InlineData(DlpEventType.RecordingStarted, true)]
    // Its number is that of the domain's RecordingStarted: kinds are matched by name.
    [InlineData(DlpEventType.ScreenSharingStarted, false)]
    public async Task Conference_events_go_out_only_for_the_kinds_the_domain_chose(DlpEventType eventType, bool expected)
    {
        var domainId = await AddDomain(dlpActive: true);

        // Check takes the service model's DlpEventType while the domain stores the domain model's
        // enum, so this call crosses between the two types.
        var requirement = await Services.GetRequiredService<IDlpRequirementChecker>().Check(domainId, eventType);

        Assert.Equal(expected, requirement.Satisfied);
    }

    [Theory]
    [InlineData(ChatDlpEventType.MessageSent, true)]
    [InlineData(ChatDlpEventType.FileSent, false)]
    public async Task Chat_events_go_out_only_for_the_kinds_the_domain_chose(ChatDlpEventType eventType, bool expected)
    {
        var domainId = await AddDomain(dlpActive: true);

        // The chat overload of Check takes ChatDlpEventType. FileSent is not among the domain's
        // chosen kinds, so it must come back unsatisfied.
        var requirement = await Services.GetRequiredService<IDlpRequirementChecker>().Check(domainId, eventType);

        Assert.Equal(expected, requirement.Satisfied);
    }

    [Fact]
    public async Task Nothing_goes_out_while_the_domain_has_DLP_off()
    {
        var domainId = await AddDomain(dlpActive: false);
        var checker = Services.GetRequiredService<IDlpRequirementChecker>();

        // Both kinds that the domain chose are refused here, so IsActive gates the whole
        // selection.
        Assert.False((await checker.Check(domainId, DlpEventType.RecordingStarted)).Satisfied);
        Assert.False((await checker.Check(domainId, ChatDlpEventType.MessageSent)).Satisfied);
    }
}

/*
 * Tests the kiosk daemon and group services against a live MongoDB. Each test builds a fresh
 * service provider with its own randomly named database. TestModule depends on KioskModule and
 * supplies the settings it needs from an in-memory configuration, which Build fills before
 * configuring the modules. Helpers add a user domain with the kiosk feature and a configurable
 * kiosk limit, and create kiosks in it. The tests cover creation with user provisioning, sync and
 * heartbeat, temporary activation keys, the tariff limit, one key reused in two domains, group
 * positions and the refusal of inactive kiosks.
 */
using Backyard.Data;
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using Talk.Platform.Common;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using TelnoVik.Talk.DistributedCache.Extensions;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Exceptions;
using TelnoVik.Talk.Kiosk.Exceptions.TempKeys;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Normativ.Api.Client.Configuration;
using TelnoVik.Talk.Permissions.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.UserRoles.WebService.Client.Extensions;
using TelnoVik.Talk.Platform.Users.Services;

namespace TelnoVik.Talk.Kiosk.Tests;

[DependsOn(typeof(KioskModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Build must assign this before calling Configure, because ConfigureDependencies reads it.
    /// </summary>
    public static IConfiguration Configuration = null!;

    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton(Configuration)
                    .AddMongoDbContext(Configuration)
                    .AddCacheConfiguration(Configuration, new HostingEnvironment { ApplicationName = "tests", EnvironmentName = Environments.Development })
                    .AddUserRolesWebServiceClientSettings(Configuration, "tests")
                    .AddPermissionSettings(Configuration)
                    .AddSingleton(new NormativApiClientConfiguration { ApiUrl = "http://127.0.0.1:9" })
                    .AddUsersSettings(Configuration)
                    .AddDomainCacheSettings(Configuration, 5d);
    }
}

public class KioskDaemonServiceTests
{
    public static ServiceProvider Build()
    {
        // MONGO_URL overrides the default local server, and the random name gives each provider
        // its own database.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "kiosk_tests_" + IdGenerator.Generate(8)
        };
        // The cache key prefix reuses the random database name, so the cache keys of different
        // providers differ.
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["Cache:KeyPrefix"] = url.DatabaseName + ":",
            ["UserRolesWebService:Url"] = "http://127.0.0.1:9",
        }).Build();
        var services = new ServiceCollection().AddLogging();
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        return services.BuildServiceProvider();
    }

    public static async Task<UserDomain> AddDomain(IServiceProvider services, int maxKioskCount = 5)
    {
        var domain = new UserDomain
        {
            Id = IdGenerator.Generate(8), Title = "Test", Addresses = [$"{IdGenerator.Generate(6).ToLowerInvariant()}.talk.test"],
            Features = new DomainFeatures { Enabled = [FeatureType.KioskMode], Kiosk = new KioskFeature { Available = true, Enabled = true, MaxKioskCount = maxKioskCount } },
        };
        await services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain;
    }

    public static Task<KioskDaemon> CreateKiosk(IServiceProvider services, UserDomain domain, KioskDaemonStatus status = KioskDaemonStatus.Active) =>
        services.GetRequiredService<IKioskDaemonService>().Create(domain, Owner.Create("admin", OwnerType.User), null!,
            new KioskDaemonCreateParameters(" Переговорная ", "3 этаж", null, status, KioskConfiguration.Create()));

    private static readonly KioskDaemonSyncParameters SyncParameters = new("pc-1", "2.0", "3.0", [], [], [], [], KioskPlatform.Electron, []);

    [Fact]
    public async Task Kiosk_Created_Synced_AndItsHeartbeatWritten()
    {
        await using var services = Build();
        var kiosks = services.GetRequiredService<IKioskDaemonService>();
        var domain = await AddDomain(services);

        var kiosk = await CreateKiosk(services, domain);
        // The key is upper-cased and no token is passed, so the sync has to find the kiosk by its
        // key regardless of case.
        var synced = await kiosks.Sync(domain, kiosk.Key.ToUpperInvariant(), null!, SyncParameters);
        await kiosks.Heartbeat(domain, null!, kiosk.Token);
        var repository = services.GetRequiredService<IKioskRepository>();
        // Read before disposal; the final assertion expects the stored activity date to have
        // advanced once the provider is disposed.
        var beforeFlush = (await repository.GetById(kiosk.Id))!.LastActivityDate;
        var user = await services.GetRequiredService<IUsersService>().GetById(kiosk.UserId);
        // Disposed inside the test so the heartbeat's effect on the stored kiosk can be checked
        // afterwards; the await using declaration disposes again at the end.
        await services.DisposeAsync();

        Assert.Equal(("Переговорная", UserType.Kiosk), (user!.Firstname, user.Type));
        Assert.Equal(("pc-1", "2.0", KioskDaemonStatus.Active), (synced!.MachineName, synced.Version, synced.Status));
        Assert.True((await repository.GetById(kiosk.Id))!.LastActivityDate > beforeFlush);
    }

    [Fact]
    public async Task TempKey_IsAccepted_UntilANewerOneIsIssued()
    {
        await using var services = Build();
        var kiosks = services.GetRequiredService<IKioskDaemonService>();
        var tempKeys = services.GetRequiredService<IRepository<KioskTempKey>>();
        var domain = await AddDomain(services);
        var kiosk = await CreateKiosk(services, domain, KioskDaemonStatus.NotActivated);
        // The first key is stamped a minute in the past, so the second key issued later is
        // strictly newer.
        await tempKeys.AddAsync(KioskTempKey.Create("111111", domain.Id, DateTime.UtcNow.AddMinutes(-1), kiosk.Id));

        Assert.Equal(kiosk.Id, (await kiosks.EnsureByCode(domain.Id, "111111"))!.Id);

        await tempKeys.AddAsync(KioskTempKey.Create("222222", domain.Id, DateTime.UtcNow, kiosk.Id));
        // Once a newer key exists for the kiosk, the old code raises an expired error, while a
        // code that was never issued raises a not-found error.
        await Assert.ThrowsAsync<KioskTempKeyExpiredException>(() => kiosks.EnsureByCode(domain.Id, "111111"));
        await Assert.ThrowsAsync<KioskTempKeyNotFoundException>(() => kiosks.EnsureByCode(domain.Id, "333333"));
        Assert.Equal(kiosk.Id, (await kiosks.EnsureByCode(domain.Id, "222222"))!.Id);
    }

    [Fact]
    public async Task Kiosks_OverTheTariffLimit_AreRefused_AndBlockedOnSync()
    {
        await using var services = Build();
        var kiosks = services.GetRequiredService<IKioskDaemonService>();
        var domain = await AddDomain(services, maxKioskCount: 1);
        var kiosk = await CreateKiosk(services, domain);

        // With a limit of 1, a second active kiosk is refused, but a blocked one is still created,
        // so blocked kiosks do not count against the limit.
        await Assert.ThrowsAsync<KioskTariffException>(() => CreateKiosk(services, domain));
        await CreateKiosk(services, domain, KioskDaemonStatus.Blocked);

        // Lowering the limit on the domain object passed to Sync puts the existing active kiosk
        // over it. The sync must throw and store the kiosk as blocked.
        domain.Features.Kiosk!.MaxKioskCount = 0;
        await Assert.ThrowsAsync<KioskTariffException>(() => kiosks.Sync(domain, kiosk.Key, kiosk.Token, SyncParameters));
        Assert.Equal(KioskDaemonStatus.Blocked, (await kiosks.GetById(domain.Id, kiosk.Id))!.Status);
    }

    [Fact]
    public async Task Kiosks_WithTheSameKey_InTwoDomains_EachSyncAndBeat_WithoutAToken()
    {
        await using var services = Build();
        var kiosks = services.GetRequiredService<IKioskDaemonService>();
        var parameters = new KioskDaemonCreateParameters("Холл", "", null, KioskDaemonStatus.Active, KioskConfiguration.Create());
        var first = await AddDomain(services);
        var second = await AddDomain(services);
        // Both kiosks get the explicit key hall, so only the domain argument can pick the right
        // one in Sync and Heartbeat.
        var firstKiosk = await kiosks.Create(first, Owner.Create("admin", OwnerType.User), "hall", parameters);
        var secondKiosk = await kiosks.Create(second, Owner.Create("admin", OwnerType.User), "hall", parameters);

        Assert.Equal(firstKiosk.Id, (await kiosks.Sync(first, "hall", null!, SyncParameters)).Id);
        Assert.Equal(secondKiosk.Id, (await kiosks.Sync(second, "hall", null!, SyncParameters)).Id);
        Assert.Equal(firstKiosk.Id, (await kiosks.Heartbeat(first, "hall", null!)).Id);
        Assert.Equal(secondKiosk.Id, (await kiosks.Heartbeat(second, "hall", null!)).Id);
    }

    [Fact]
    public async Task Group_AtAPositionPastItsSiblings_IsRefused_AndNotStored()
    {
        await using var services = Build();
        var groups = services.GetRequiredService<IKioskGroupService>();
        var domain = await AddDomain(services);
        await groups.Create(domain, "1 этаж", null!, null);

        // With one existing group, position 5 lies past the end. The refused group must not be
        // stored, which the Find below checks.
        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => groups.Create(domain, "2 этаж", null!, 5));

        Assert.Equal("1 этаж", Assert.Single(await groups.Find(domain.Id)).Title);
    }

    [Theory]
    [InlineData(KioskDaemonStatus.NotActivated, typeof(KioskNotActivatedException))]
    [InlineData(KioskDaemonStatus.Blocked, typeof(KioskDisabledException))]
    public async Task Heartbeat_OfAnInactiveKiosk_IsRefused(KioskDaemonStatus status, Type exception)
    {
        await using var services = Build();
        var domain = await AddDomain(services);
        var kiosk = await CreateKiosk(services, domain, status);

        // Assert.ThrowsAsync with a Type argument requires that exact exception type, not a
        // subclass.
        await Assert.ThrowsAsync(exception, () => services.GetRequiredService<IKioskDaemonService>().Heartbeat(domain, kiosk.Key, kiosk.Token));
    }
}

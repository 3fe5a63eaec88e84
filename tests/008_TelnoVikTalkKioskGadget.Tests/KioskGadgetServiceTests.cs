/*
 * Builds one service provider for the kiosk gadget module over a MongoDB database with a freshly
 * generated name, then drives the gadget service through create, update, sync, lookup, refusal and
 * kiosk-wide blocking. The static Services field is built once and shared by every test in the
 * class. Each test adds its own user domain first, so gadgets from different tests do not share a
 * domain even though they share the database. TestModule.Configuration must be assigned before the
 * module manager configures TestModule, because ConfigureDependencies reads it.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Kiosk.Gadget.Domain;
using TelnoVik.Talk.Kiosk.Gadget.Exceptions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users.Extensions;

namespace TelnoVik.Talk.Kiosk.Gadget.Tests;

/// <summary>
/// The module set the tests run against: the gadget and user-domain modules it depends on, plus the
/// infrastructure registered below.
/// </summary>
[DependsOn(typeof(KioskGadgetModule), typeof(UserDomainsModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Stays null until Build assigns it, so configuring TestModule before that assignment would
    /// register a null configuration and fail on the connection-string lookup.
    /// </summary>
    public static IConfiguration Configuration = null!;

    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // Registers the configuration itself, a Mongo context built from the
        // MongoDb:CommonConnectionString entry, the memory caches, user settings and domain cache
        // settings with the value 5.
        dependencies.AddSingleton(Configuration)
                    .AddMongoDbContext(Configuration["MongoDb:CommonConnectionString"]!)
                    .AddMemoryCache()
                    .AddSingleton<ITalkInMemoryCache, TalkInMemoryCache>()
                    .AddUsersSettings(Configuration)
                    .AddDomainCacheSettings(Configuration, 5d);
    }
}

public class KioskGadgetServiceTests
{
    /// <summary>
    /// A static initializer runs once per class, so all tests share one provider and one database.
    /// </summary>
    private static readonly IServiceProvider Services = Build();
    private static IKioskGadgetService Gadgets => Services.GetRequiredService<IKioskGadgetService>();

    private static IServiceProvider Build()
    {
        // Uses MONGO_URL when it is set and a local direct connection otherwise; the generated
        // suffix gives each run its own database name.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "kiosk_gadget_tests_" + IdGenerator.Generate(8)
        };
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
        }).Build();
        var services = new ServiceCollection().AddLogging();
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Stores a domain with a generated id and one lower-cased generated address, so the service
    /// can find it when gadgets are created under it.
    /// </summary>
    private static async Task<UserDomain> AddDomain()
    {
        var domain = new UserDomain { Id = IdGenerator.Generate(8), Title = "Test", Addresses = [$"{IdGenerator.Generate(6).ToLowerInvariant()}.talk.test"] };
        await Services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain;
    }

    /// <summary>
    /// The test expects the first gadget of kiosk1 to get an empty title and the second "#2", a
    /// lookup by upper-cased key to still find the first, and only the synced gadget to count as
    /// launched; first is the object Create returned, not a reloaded copy.
    /// </summary>
    [Fact]
    public async Task Gadget_Created_Updated_Synced()
    {
        var domain = await AddDomain();
        var first = await Gadgets.Create(domain, new KioskGadgetCreateParameters("kiosk1", KioskGadgetType.Panel, ["w1"]));
        var second = await Gadgets.Create(domain, new KioskGadgetCreateParameters("kiosk1", KioskGadgetType.Panel, null!));

        await Gadgets.Update(domain, second.Id, new KioskGadgetUpdateParameters("Холл", KioskGadgetType.Controller, ["w2"]));
        await Gadgets.Sync(domain, second.Token, new KioskGadgetSyncParameters("pc-1", "1.2", "3.4"));

        Assert.Equal("", first.Title);
        Assert.Equal("#2", second.Title);
        Assert.Equal(first.Id, (await Gadgets.GetByKey(first.Key.ToUpperInvariant()))!.Id);
        var stored = await Gadgets.EnsureById(domain, second.Id);
        Assert.Equal(("Холл", KioskGadgetType.Controller, "w2"), (stored.Title, stored.Type, stored.WallpaperKeys.Single()));
        Assert.Equal(("pc-1", "1.2", "3.4"), (stored.MachineName, stored.Version, stored.FrontVersion));
        Assert.True(stored.IsLaunched());
        Assert.False(first.IsLaunched());
    }

    /// <summary>
    /// An Unknown type is refused on create, and both an unknown sync token and an id that is not
    /// in ObjectId form come back as KioskGadgetNotFoundException rather than a parse error.
    /// </summary>
    [Fact]
    public async Task Gadget_OfUnknownType_OrUnknownToken_IsRefused()
    {
        var domain = await AddDomain();

        await Assert.ThrowsAsync<KioskGadgetUnknownTypeException>(() => Gadgets.Create(domain, new KioskGadgetCreateParameters("kiosk1", KioskGadgetType.Unknown, [])));
        await Assert.ThrowsAsync<KioskGadgetNotFoundException>(() => Gadgets.Sync(domain, "no-such-token", new KioskGadgetSyncParameters("pc", "1", "1")));
        await Assert.ThrowsAsync<KioskGadgetNotFoundException>(() => Gadgets.EnsureById(domain, "not-an-object-id"));
    }

    /// <summary>
    /// Blocking by kiosk is expected to touch only the Active gadget, leaving NotActivated as it
    /// is, and unblocking returns it as Unavailable, not Active.
    /// </summary>
    [Fact]
    public async Task Gadgets_BlockedWithTheirKiosk_ComeBackUnavailable()
    {
        var domain = await AddDomain();
        var active = await Gadgets.Create(domain, new KioskGadgetCreateParameters("kiosk2", KioskGadgetType.Panel, []));
        var notActivated = await Gadgets.Create(domain, new KioskGadgetCreateParameters("kiosk2", KioskGadgetType.Controller, []));
        await Gadgets.ChangeStatus(active, KioskGadgetStatus.Active);

        await Gadgets.BlockGadgetsByKiosk(domain.Id, "kiosk2");
        Assert.Equal(KioskGadgetStatus.Blocked, (await Gadgets.EnsureById(domain, active.Id)).Status);
        Assert.Equal(KioskGadgetStatus.NotActivated, (await Gadgets.EnsureById(domain, notActivated.Id)).Status);

        await Gadgets.UnblockGadgetsByKiosk(domain.Id, "kiosk2");
        Assert.Equal(KioskGadgetStatus.Unavailable, (await Gadgets.EnsureById(domain, active.Id)).Status);
    }
}

/*
 * Integration tests of kiosk sign-in. A service provider is built once from the auth module graph
 * against a fresh MongoDB database, and domains, kiosks and gadgets are stored through the real
 * repositories and services. The authentication service is then asked to resolve a kiosk key,
 * kiosk token or gadget token to the kiosk's user. Build must assign TestModule.Configuration
 * before the module manager runs, because ConfigureDependencies reads that static field.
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
using TelnoVik.Talk.Kiosk;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Gadget;
using TelnoVik.Talk.Kiosk.Gadget.Domain;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Normativ.Api.Client.Configuration;
using TelnoVik.Talk.Permissions.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.UserRoles.WebService.Client.Extensions;

namespace TelnoVik.Talk.Auth.Tests;

/// <summary>
/// Root module that brings in the auth module through DependsOn. It registers database, cache,
/// user-role, permission, user and domain-cache settings from the static Configuration.
/// </summary>
[DependsOn(typeof(AuthModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Static because the module manager creates the module, not the test. It must be assigned
    /// before Configure runs, or every registration below receives null.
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

public class AuthenticationServiceTests
{
    /// <summary>
    /// Built once on first use of the class and shared by all tests. Each test therefore isolates
    /// itself by creating its own domains with random ids, rather than relying on an empty
    /// database.
    /// </summary>
    private static readonly IServiceProvider Services = Build();
    private static IAuthenticationService Auth => Services.GetRequiredService<IAuthenticationService>();

    private static IServiceProvider Build()
    {
        // MONGO_URL overrides the local default. The random suffix gives each run its own
        // database, and the same name becomes the cache key prefix so runs do not share cache
        // keys.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "auth_tests_" + IdGenerator.Generate(8)
        };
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

    /// <summary>
    /// Stores a domain with a random id and a random lowercase address. kioskMode only decides
    /// whether KioskMode is in the enabled list; the kiosk feature itself is always available and
    /// enabled, with room for five kiosks.
    /// </summary>
    private static async Task<UserDomain> AddDomain(bool kioskMode = true)
    {
        var domain = new UserDomain
        {
            Id = IdGenerator.Generate(8), Title = "Test", Addresses = [$"{IdGenerator.Generate(6).ToLowerInvariant()}.talk.test"],
            Features = new DomainFeatures { Enabled = kioskMode ? [FeatureType.KioskMode] : [], Kiosk = new KioskFeature { Available = true, Enabled = true, MaxKioskCount = 5 } },
        };
        await Services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain;
    }

    /// <summary>
    /// Creates an active kiosk with a default configuration through the kiosk service. The result
    /// supplies the key, token and user id that the tests sign in with.
    /// </summary>
    private static Task<KioskDaemon> CreateKiosk(UserDomain domain) =>
        Services.GetRequiredService<IKioskDaemonService>().Create(domain, Owner.Create("admin", OwnerType.User), null!,
            new KioskDaemonCreateParameters("Переговорная", "", null, KioskDaemonStatus.Active, KioskConfiguration.Create()));

    [Fact]
    public async Task Kiosk_SignsIn_ByKey_ByToken_AndThroughItsGadget()
    {
        var domain = await AddDomain();
        var kiosk = await CreateKiosk(domain);
        var gadget = await Services.GetRequiredService<IKioskGadgetService>().Create(domain, new KioskGadgetCreateParameters(kiosk.Id, KioskGadgetType.Panel, []));

        // The key is upper-cased before sign-in, so this also asserts that key lookup ignores
        // case.
        Assert.Equal(kiosk.UserId, (await Auth.AuthenticateKioskByKey(domain, kiosk.Key.ToUpperInvariant()))?.Id);
        Assert.Equal(kiosk.UserId, (await Auth.AuthenticateKioskByToken(domain, kiosk.Token))?.Id);
        Assert.Equal(kiosk.UserId, (await Auth.AuthenticateKioskGadgetByToken(domain, gadget.Token))?.Id);
    }

    [Fact]
    public async Task SignIn_IsRefused_WithKioskModeOff_InAnotherDomain_OrWithAnUnknownCredential()
    {
        var domain = await AddDomain();
        var kiosk = await CreateKiosk(domain);
        var gadget = await Services.GetRequiredService<IKioskGadgetService>().Create(domain, new KioskGadgetCreateParameters(kiosk.Id, KioskGadgetType.Panel, []));
        var other = await AddDomain();
        // Clearing the in-memory feature list after creation turns kiosk mode off only for the
        // object passed to the next call. The stored domain keeps it on, so the refusal must come
        // from the domain argument itself.
        domain.Features.Enabled.Clear();

        Assert.Null(await Auth.AuthenticateKioskByToken(domain, kiosk.Token));
        // The other domain has kiosk mode on, so these refusals show that credentials are bound to
        // the domain they were created in.
        Assert.Null(await Auth.AuthenticateKioskByKey(other, kiosk.Key));
        Assert.Null(await Auth.AuthenticateKioskGadgetByToken(other, gadget.Token));
        Assert.Null(await Auth.AuthenticateKioskByToken(other, "no-such-token"));
    }
}

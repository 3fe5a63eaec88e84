/*
 * Runs the web context middleware inside an in-memory test server backed by MongoDB and redis, and
 * checks how each kind of credential resolves to an actor. TestModule registers the settings
 * WebContextModule relies on, reading them from a static configuration that Build fills in first.
 * Build starts one application per process, whose terminal handler echoes the resolved audit and
 * request context as a pipe-separated string. The helpers seed domains, users, tokens and
 * applications through the registered services. Get sends a request whose host is the domain's
 * first address, and each test compares the string that comes back.
 */
using System.Security.Cryptography;
using System.Text;
using Backyard.Data;
using Backyard.Modules;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using MongoDB.Driver;
using Talk.Platform.Common;
using TelnoVik.Talk.AuditLog.Context;
using TelnoVik.Talk.DistributedCache.Extensions;
using TelnoVik.Talk.Kiosk;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Gadget;
using TelnoVik.Talk.Kiosk.Gadget.Domain;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Normativ.Api.Client.Configuration;
using TelnoVik.Talk.Permissions.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.SignInTokens;
using TelnoVik.Talk.UserRoles.WebService.Client.Extensions;
using TelnoVik.Talk.Web.Context.Context;
using TelnoVik.Talk.Web.Context.Extensions;

namespace TelnoVik.Talk.Web.Context.Tests;

[DependsOn(typeof(WebContextModule))]
public class TestModule : IModule
{
    /// <summary>
    /// ConfigureDependencies reads this field, so it must be assigned before the module manager
    /// configures TestModule.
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
                    .AddDomainCacheSettings(Configuration, 5d)
                    .AddRootApiKeySettings(Configuration)
                    .AddTalkInternalServiceSettings(Configuration);
    }
}

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017 or MONGO_URL, and redis on 127.0.0.1:6379.
/// </summary>
public class WebContextTests
{
    private const string RootApiKey = "root-key";
    /// <summary>
    /// Created in the static initializer, so all tests in the process share one server and one
    /// database.
    /// </summary>
    private static readonly WebApplication App = Build();
    private static IServiceProvider Services => App.Services;

    private static WebApplication Build()
    {
        // A random database name keeps runs apart, and the cache key prefix reuses that name so
        // redis keys are separated the same way.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "web_context_tests_" + IdGenerator.Generate(8)
        };
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["Cache:KeyPrefix"] = url.DatabaseName + ":",
            ["UserRolesWebService:Url"] = "http://127.0.0.1:9",
            ["SignInTokens:Secret"] = "test-secret",
            ["RootApiKey"] = RootApiKey,
        }).Build();
        var builder = WebApplication.CreateBuilder();
        // The test server keeps requests in memory, and clients come from GetTestClient.
        builder.WebHost.UseTestServer();
        new ModuleManager(builder.Services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        var app = builder.Build();
        // The middleware must be registered before the terminal handler so that the handler sees
        // the resolved context.
        app.UseContextMiddleware();
        // For /user-info the handler writes IsAnonymous|id from the execution context. Any other
        // path writes "no context" when no actor type was set. Otherwise it writes the actor type,
        // ActorSid or else ActorId, the personal-access-token flag and the internal client type.
        app.Run(async context =>
        {
            if (context.Request.Path == "/user-info")
            {
                var user = (await context.RequestServices.GetRequiredService<IExecutionContext>().GetUserInfo())!;
                await context.Response.WriteAsync($"{user.IsAnonymous}|{user.GetId()}");
                return;
            }
            var audit = AuditContextScope.Current!;
            if (audit.ActorType == null)
            {
                await context.Response.WriteAsync("no context");
                return;
            }
            var info = await context.RequestServices.GetRequiredService<IExecutionContext>().GetRequestInfo();
            await context.Response.WriteAsync($"{audit.ActorType}|{audit.ActorSid ?? audit.ActorId}|{info.IsPersonalAccessToken}|{info.InternalClientType}");
        });
        // A static initializer cannot await, so startup blocks here.
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    private static async Task<string> Get(UserDomain? domain, params (string Name, string Value)[] headers)
    {
        var client = App.GetTestClient();
        // A null domain sends a host name that no seeded domain uses.
        client.BaseAddress = new Uri($"http://{domain?.Addresses[0] ?? "unknown.talk.test"}/");
        var request = new HttpRequestMessage(HttpMethod.Get, "rooms/r1");
        foreach (var (name, value) in headers)
            request.Headers.Add(name, value);
        return await (await client.SendAsync(request)).Content.ReadAsStringAsync();
    }

    private static async Task<UserDomain> AddDomain()
    {
        // Each domain gets a random id and lower-case host name, with the kiosk feature available
        // and enabled.
        var domain = new UserDomain
        {
            Id = IdGenerator.Generate(8), Title = "Test", Addresses = [$"{IdGenerator.Generate(6).ToLowerInvariant()}.talk.test"],
            Features = new DomainFeatures { Enabled = [FeatureType.KioskMode], Kiosk = new KioskFeature { Available = true, Enabled = true, MaxKioskCount = 5 } },
        };
        await Services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain;
    }

    private static async Task<User> AddUser(UserDomain domain, UserType type = UserType.User)
    {
        var user = User.Create(domain, IdGenerator.Generate(8), "ivanov", "Иван", "Иванов", null, null, "ivanov@talk.test", null, null, type);
        await Services.GetRequiredService<IUsersService>().CreateUser(user);
        return user;
    }

    private static Task<string> Issue(SignInToken token) => Services.GetRequiredService<ISignInTokenService>().Issue(token);

    [Theory]
    [InlineData("Authorization", "Session {0}")]
    [InlineData("Cookie", "sessionToken={0}")]
    public async Task SignInToken_FromHeaderOrCookie_ResolvesItsUser(string header, string format)
    {
        var domain = await AddDomain();
        var user = await AddUser(domain);
        var token = await Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create(user.Id) });

        // Actor type User and the user's id, with no personal access token and no internal client,
        // whether the token came as a Session authorization header or a sessionToken cookie.
        Assert.Equal($"User|{user.Id}|False|None", await Get(domain, (header, string.Format(format, token))));
    }

    [Fact]
    public async Task AnonymousAndGuestTokens_ResolveToAnonymousAndGuest()
    {
        var domain = await AddDomain();
        var guest = await AddUser(domain, UserType.Guest);
        var anonymous = await Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create("anon"), AnonymousInfo = new AnonymousInfo { Name = "Гость", AnonymousId = "a1" } });
        var guestToken = await Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create("anon"), AnonymousInfo = new AnonymousInfo { Name = "Гость", AnonymousId = "a2" }, GuestId = guest.Id });

        // A token with anonymous info but no GuestId resolves to the anonymous id a1. Adding a
        // GuestId resolves the same kind of token to the guest user.
        Assert.Equal("Anonymous|a1|False|None", await Get(domain, ("Authorization", "Session " + anonymous)));
        Assert.Equal($"Guest|{guest.Id}|False|None", await Get(domain, ("Authorization", "Session " + guestToken)));
    }

    [Theory]
    [InlineData("X-Auth-Token")]
    [InlineData("X-API-Key")]
    public async Task ApplicationKey_ResolvesTheApplication_AndAnUnknownKeyIsAnonymous(string header)
    {
        var domain = await AddDomain();
        var application = new DomainApplication { Id = IdGenerator.Generate(8), DomainId = domain.Id, Key = "app", Title = "App", Token = IdGenerator.Generate(24) };
        await Services.GetRequiredService<IExtendedRepository<DomainApplication>>().AddAsync(application);

        // The application is reported by its key, app. A token that no application holds still
        // passes, but as an anonymous actor with an empty id.
        Assert.Equal("Application|app|False|None", await Get(domain, (header, application.Token)));
        Assert.Equal("Anonymous||False|None", await Get(domain, (header, "unknown")));
    }

    [Fact]
    public async Task UserInfo_OfAnApplicationKey_IsAnonymous()
    {
        var domain = await AddDomain();
        var application = new DomainApplication { Id = IdGenerator.Generate(8), DomainId = domain.Id, Key = "app", Title = "App", Token = IdGenerator.Generate(24) };
        await Services.GetRequiredService<IExtendedRepository<DomainApplication>>().AddAsync(application);
        var client = App.GetTestClient();
        client.BaseAddress = new Uri($"http://{domain.Addresses[0]}/");
        client.DefaultRequestHeaders.Add("X-API-Key", application.Token);

        // An application key yields no user, so IsAnonymous is True and the id is empty.
        Assert.Equal("True|", await client.GetStringAsync("user-info"));
    }

    [Fact]
    public async Task PersonalAccessToken_ResolvesItsUser_UntilTheUserIsDisabled()
    {
        var domain = await AddDomain();
        var user = await AddUser(domain);
        var token = PersonalAccessToken.Prefix + IdGenerator.Generate(24);
        // Only the upper-case hex SHA-256 of the UTF-8 token is stored, so resolution has to hash
        // the presented token to find the record.
        await Services.GetRequiredService<IExtendedRepository<PersonalAccessToken>>().AddAsync(new PersonalAccessToken
        {
            Id = IdGenerator.Generate(8), DomainId = domain.Id, UserId = user.Id, TokenHash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token))),
        });

        // True marks the request as made with a personal access token.
        Assert.Equal($"User|{user.Id}|True|None", await Get(domain, ("X-API-Key", token)));

        // Once the user is disabled, the same token resolves as anonymous.
        user.Disabled = true;
        await Services.GetRequiredService<IUsersService>().UpdateUser(user);
        Assert.Equal("Anonymous||False|None", await Get(domain, ("X-API-Key", token)));
    }

    [Fact]
    public async Task RootApiKey_IsAnInternalClient_EvenWithoutADomain()
    {
        // The root key yields the Root internal client type with an anonymous actor, even for a
        // host that no domain owns.
        Assert.Equal("Anonymous||False|Root", await Get(null, ("X-API-Key", RootApiKey)));
    }

    [Fact]
    public async Task Kiosk_ResolvesByKeyTokenAndGadget_AndInAnUnknownDomainTheRequestStillPasses()
    {
        var domain = await AddDomain();
        var kiosk = await Services.GetRequiredService<IKioskDaemonService>().Create(domain, Owner.Create("admin", OwnerType.User), null!,
            new KioskDaemonCreateParameters("Переговорная", "", null, KioskDaemonStatus.Active, KioskConfiguration.Create()));
        var gadget = await Services.GetRequiredService<IKioskGadgetService>().Create(domain, new KioskGadgetCreateParameters(kiosk.Id, KioskGadgetType.Panel, []));
        // All three kiosk credentials resolve to the kiosk's own user.
        var expected = $"User|{kiosk.UserId}|False|None";

        Assert.Equal(expected, await Get(domain, ("X-Kiosk-Key", kiosk.Key)));
        Assert.Equal(expected, await Get(domain, ("X-Kiosk-Token", kiosk.Token)));
        Assert.Equal(expected, await Get(domain, ("X-Kiosk-Gadget-Token", gadget.Token)));
        // For an unknown host the kiosk key sets no actor, yet the request still reaches the
        // handler.
        Assert.Equal("no context", await Get(null, ("X-Kiosk-Key", kiosk.Key)));
    }
}

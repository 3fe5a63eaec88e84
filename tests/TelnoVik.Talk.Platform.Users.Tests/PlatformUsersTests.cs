/*
 * Runs the users, domains and sign-in token services together against a throwaway MongoDB
 * database. TestModule pulls in the real modules and adds the Mongo context, memory cache and
 * settings they use. Build fills TestModule's static Configuration first, then has ModuleManager
 * configure it into one provider shared by every test. Each test creates its own domain, and any
 * users under it, with generated ids so the tests do not see each other's data. Token issue and
 * refusal, anonymous name changes, cache invalidation, email and host lookup, and personal access
 * tokens found by hash are covered.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Applications;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Exceptions;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Platform.Users;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.SignInTokens;

namespace TelnoVik.Talk.Platform.Users.Tests;

[DependsOn(typeof(UsersModule), typeof(UserDomainsModule), typeof(DomainApplicationsModule), typeof(SignInTokensModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Read while ConfigureDependencies runs, so it must hold the connection string before
    /// ModuleManager configures this module; Build assigns it first.
    /// </summary>
    public static IConfiguration Configuration = null!;

    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton(Configuration)
                    .AddMongoDbContext(Configuration["MongoDb:CommonConnectionString"]!)
                    .AddMemoryCache()
                    .AddSingleton<ITalkInMemoryCache, TalkInMemoryCache>()
                    .AddUsersSettings(Configuration)
                    .AddDomainCacheSettings(Configuration, 5d);
    }
}

public class PlatformUsersTests
{
    private static readonly IServiceProvider Services = Build();

    private static IServiceProvider Build()
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "platform_users_tests_" + IdGenerator.Generate(8)
        };
        // The expiry test repeats this secret in the settings of the token service it builds by
        // hand.
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["SignInTokens:Secret"] = "test-secret",
        }).Build();
        var services = new ServiceCollection().AddLogging();
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        return services.BuildServiceProvider();
    }

    private static async Task<UserDomain> AddDomain(bool removed = false)
    {
        // The address is a random lower-case host under talk.test, so lookups by host hit only
        // this domain. The removed argument sets IsRemoved for the domain lookup test.
        var domain = new UserDomain { Id = IdGenerator.Generate(8), Title = "Test", Addresses = [$"{IdGenerator.Generate(6).ToLowerInvariant()}.talk.test"], IsRemoved = removed };
        await Services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain;
    }

    private static async Task<User> AddUser(UserDomain domain)
    {
        // The e-mail is stored in mixed case, which the e-mail lookup test relies on to show that
        // case is ignored.
        var user = User.Create(domain, IdGenerator.Generate(8), "ivanov", "Иван", "Иванов", null, null, "Ivanov@Talk.Test", null, null);
        await Services.GetRequiredService<IUsersService>().CreateUser(user);
        return user;
    }

    [Fact]
    public async Task SignInToken_Issued_IsAcceptedInItsDomain_WithItsUser()
    {
        var domain = await AddDomain();
        var user = await AddUser(domain);
        var tokens = Services.GetRequiredService<ISignInTokenService>();

        // Issue returns the token string, and GetToken in the same domain resolves it back to the
        // stored record with its creator.
        var token = await tokens.Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create(user.Id) });
        var found = await tokens.GetToken(domain.Id, token);

        Assert.NotNull(found);
        Assert.Equal(user.Id, found.CreatedBy.Id);
        Assert.False(found.IsAnonymous);
    }

    /// <summary>
    /// Each entry turns a valid token into a bad one. The first swaps the last two characters for a
    /// pair chosen so the second-to-last character always changes. The second raises the numeric
    /// middle dot-separated part by 3600, and expects at least three parts with a middle that
    /// parses as a long. The third replaces everything before the first dot with 32 random
    /// characters. The last is not shaped like a token at all.
    /// </summary>
    public static TheoryData<Func<string, string>> Forgeries => new()
    {
        token => token[..^2] + (token[^2] == 'A' ? "BB" : "AA"),
        token => token.Split('.') is var p ? $"{p[0]}.{long.Parse(p[1]) + 3600}.{p[2]}" : token,
        token => IdGenerator.Generate(32) + token[token.IndexOf('.')..],
        token => "not-a-token",
    };

    [Theory]
    [MemberData(nameof(Forgeries))]
    public async Task SignInToken_Forged_IsRefused(Func<string, string> forge)
    {
        var domain = await AddDomain();
        var tokens = Services.GetRequiredService<ISignInTokenService>();
        var token = await tokens.Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create("u1") });

        // A null result means the altered token was refused rather than resolved.
        Assert.Null(await tokens.GetToken(domain.Id, forge(token)));
    }

    [Fact]
    public async Task SignInToken_OfAnotherDomain_IsRefused()
    {
        var domain = await AddDomain();
        var other = await AddDomain();
        var tokens = Services.GetRequiredService<ISignInTokenService>();
        var token = await tokens.Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create("u1") });

        // A token issued for one domain resolves to nothing when looked up under another.
        Assert.Null(await tokens.GetToken(other.Id, token));
    }

    [Fact]
    public async Task SignInToken_Expired_IsRefused()
    {
        var domain = await AddDomain();
        // A lifetime of minus one second makes the token already expired when it is issued. The
        // service is built by hand so that only this test uses that setting.
        var settings = Microsoft.Extensions.Options.Options.Create(new SignInTokenSettings { Secret = "test-secret", Lifetime = TimeSpan.FromSeconds(-1) });
        var tokens = new SignInTokenService(Services.GetRequiredService<IExtendedRepository<SignInToken>>(), settings);
        var token = await tokens.Issue(new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create("u1") });

        Assert.Null(await tokens.GetToken(domain.Id, token));
    }

    [Fact]
    public async Task AnonymousName_Change_IsSeenThroughTheToken()
    {
        var domain = await AddDomain();
        var tokens = Services.GetRequiredService<ISignInTokenService>();
        var signInToken = new SignInToken { DomainId = domain.Id, CreatedBy = UserRef.Create("anon"), AnonymousInfo = new AnonymousInfo { Name = "Гость", AnonymousId = "a1" } };
        var token = await tokens.Issue(signInToken);

        // The change is addressed by the record's Key rather than by the token string, yet reading
        // through the token returns the new name.
        await tokens.ChangeAnonymousName(domain.Id, signInToken.Key, "Пётр");

        Assert.Equal("Пётр", (await tokens.GetToken(domain.Id, token))!.AnonymousInfo!.Name);
    }

    [Fact]
    public async Task UsersCache_IsInvalidated_WhenUserChanges()
    {
        var domain = await AddDomain();
        var user = await AddUser(domain);
        var cache = Services.GetRequiredService<IUsersCache>();
        // Reading first, by id and by domain and key, gives the cache entries that the update must
        // then invalidate.
        Assert.False((await cache.Get(user.Id))!.Disabled);
        Assert.Equal(user.Id, (await cache.GetByKey(domain.Id, user.Key))!.Id);

        user.Disabled = true;
        await Services.GetRequiredService<IUsersService>().UpdateUser(user);

        Assert.True((await cache.Get(user.Id))!.Disabled);
        // The key lookup reports Disabled through Inactive(), so a disabled user counts as
        // inactive there.
        Assert.True((await cache.GetByKey(domain.Id, user.Key))!.Inactive());
    }

    [Fact]
    public async Task UserEmails_AreFound_CaseInsensitively_AndRemovedUsersAreNot()
    {
        var domain = await AddDomain();
        var user = await AddUser(domain);
        var users = Services.GetRequiredService<IUsersService>();
        // An upper-case local part still finds the user stored with the mixed-case address.
        Assert.Equal([user.Id], (await users.GetByEmails(domain, ["IVANOV@talk.test"])).Select(u => u.Id));

        // Delete followed by UpdateUser stores the deletion, after which the same address finds
        // nothing.
        user.Delete();
        await users.UpdateUser(user);

        Assert.Empty(await users.GetByEmails(domain, ["ivanov@talk.test"]));
    }

    [Fact]
    public async Task Domain_IsFoundByHost_AndARemovedOneIsRefusedWhereEnsured()
    {
        var domain = await AddDomain(removed: true);
        var domains = Services.GetRequiredService<IUserDomainsService>();

        // Scheme, port, path and letter case are ignored when matching the host, and this lookup
        // still returns a domain marked removed.
        Assert.Equal(domain.Id, await domains.FindDomainId($"https://{domain.Addresses[0].ToUpperInvariant()}:443/path"));
        Assert.Null(await domains.GetDomainById(domain.Id, includeRemoved: false));
        // EnsureDomainById refuses the removed domain with DomainNotFoundException, where
        // GetDomainById with includeRemoved false gives null.
        await Assert.ThrowsAsync<DomainNotFoundException>(() => domains.EnsureDomainById(domain.Id));
    }

    [Fact]
    public async Task PersonalAccessToken_IsFoundByItsHash_InItsDomainOnly()
    {
        var domain = await AddDomain();
        var token = "talkusr." + IdGenerator.Generate(24);
        // Only the hash from HashToken is stored. FindByToken is given the raw token, so it must
        // hash it the same way to find the record.
        await Services.GetRequiredService<IExtendedRepository<PersonalAccessToken>>()
                      .AddAsync(new PersonalAccessToken { Id = IdGenerator.Generate(8), DomainId = domain.Id, UserId = "u1", TokenHash = PersonalAccessTokenService.HashToken(token) });
        var service = Services.GetRequiredService<IPersonalAccessTokenService>();

        Assert.Equal("u1", (await service.FindByToken(domain.Id, token))!.UserId);
        // A different domain id finds nothing for the same token.
        Assert.Null(await service.FindByToken("other", token));
    }
}

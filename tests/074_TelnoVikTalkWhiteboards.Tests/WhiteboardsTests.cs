/*
 * Integration tests that build one shared service provider against a MongoDB database with a fresh
 * random name, then drive the whiteboard service through creation, blocking by tariff and licence,
 * search, element updates, JSON reading, link access and link roles. Build sets
 * TestModule.Configuration before the module manager configures TestModule, because
 * ConfigureDependencies reads it. Each test makes its own random domain id, so tests share the
 * database without seeing each other's boards. Published events are read back through the
 * MassTransit test harness, which is started once while the provider is built.
 */
using System.Text.Json;
using Backyard.Data;
using Backyard.Messaging;
using Backyard.Modules;
using MassTransit;
using MassTransit.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.Billing.Common.Domain;
using TelnoVik.Talk.Platform.Billing.Tariffs.Domain;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Users.FeatureLimits.Entities;
using TelnoVik.Talk.Users.FeatureLimits.Services;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Converters;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Extensions;
using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Models.Modifications;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;
using TelnoVik.Talk.Whiteboards.Services;
using TelnoVik.Talk.Whiteboards.Services.Limiting.Events;

namespace TelnoVik.Talk.Whiteboards.Tests;

/// <summary>
/// Loads the whiteboards, users and user domains modules and adds the infrastructure they resolve:
/// Mongo context, in-memory cache, settings sections, a message sender and the MassTransit test
/// harness.
/// </summary>
[DependsOn(typeof(WhiteboardsModule), typeof(UsersModule), typeof(UserDomainsModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Static because the module manager creates the module itself; Build must assign it before
    /// calling Configure, or every settings registration reads null.
    /// </summary>
    public static IConfiguration Configuration = null!;

    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // AddMassTransitTestHarness is what later lets tests resolve ITestHarness and inspect
        // published messages.
        dependencies.AddSingleton(Configuration)
                    .AddMongoDbContext(Configuration)
                    .AddMemoryCache()
                    .AddSingleton<ITalkInMemoryCache, TalkInMemoryCache>()
                    .AddUsersSettings(Configuration)
                    .AddDomainCacheSettings(Configuration, 5d)
                    .AddSecretSettings(Configuration)
                    .AddSingleton<IMessageSender, MassTransitMessageSender>()
                    .AddMassTransitTestHarness();
    }
}

public class WhiteboardsTests
{
    /// <summary>
    /// One provider for all tests. xUnit creates a new class instance per test, so only
    /// _whiteboards is resolved again for each test.
    /// </summary>
    private static readonly IServiceProvider Services = Build();
    private readonly IWhiteboardsService _whiteboards = Services.GetRequiredService<IWhiteboardsService>();

    private static IServiceProvider Build()
    {
        // Each run gets its own database, e.g. whiteboards_tests_ plus eight generated characters,
        // so runs against the same server do not mix data.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "whiteboards_tests_" + IdGenerator.Generate(8)
        };
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["Secret:SecretKey"] = Convert.ToBase64String(new byte[16]),
        }).Build();
        var services = new ServiceCollection().AddLogging();
        // Configuring TestModule pulls in the modules named in its DependsOn attribute along with
        // its own registrations.
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        var provider = services.BuildServiceProvider();
        // Blocks on the async start because a static field initializer cannot await; the harness
        // must be running before any test publishes.
        provider.GetRequiredService<ITestHarness>().Start().GetAwaiter().GetResult();
        return provider;
    }

    /// <summary>
    /// A domain with a random id, so each test's boards and searches stay apart; the tariffs passed
    /// in decide the create outcomes tested below.
    /// </summary>
    private static UserDomain Domain(params Tariff[] tariffs) => new() { Id = IdGenerator.Generate(8), Title = "Test", Tariffs = [..tariffs] };

    /// <summary>
    /// The owner is both creator and modifier; tests that create two boards with the same owner
    /// rely on this id to trigger per-owner limits.
    /// </summary>
    private static Whiteboard Board(UserDomain domain, string ownerId) => new()
    {
        Key = WhiteboardsHelper.CreateKey(),
        Title = "Доска",
        DomainId = domain.Id,
        CreatedBy = new ResourceUserRef { Id = ownerId },
        CreatedDate = DateTime.UtcNow,
        ModifiedBy = new ResourceUserRef { Id = ownerId },
        ModifiedDate = DateTime.UtcNow,
    };

    [Fact]
    public async Task Whiteboard_Created_IsFound_AndItsElementUpdate_IsReadBack()
    {
        // A Talk "Standard" tariff lets creation go through without blocking anything.
        var domain = Domain(new Tariff(TalkProduct.Talk, "Standard"));
        var board = Board(domain, IdGenerator.Generate(8));

        var result = await _whiteboards.Create(domain, board);

        Assert.False(result.BlockageOccured);
        Assert.Equal("Доска", (await _whiteboards.Get(domain.Id, board.Key))?.Title);

        var elements = Services.GetRequiredService<IWhiteboardElementService>();
        var boardKey = new WhiteboardKey(domain.Id, board.Key);
        var elementKey = new WhiteboardElementKey(boardKey, "obj1");
        var element = new WhiteboardElement
        {
            ObjId = "obj1",
            BoardKey = boardKey,
            Properties = { ["text"] = WhiteboardPropertyHelper.CreateProperty("obj1", "text", "sticker", "a") },
        };
        // The element is inserted first and read back, because the property update below needs the
        // stored element's Id, not just its key.
        await elements.ApplyModifications([new WhiteboardElementInsert(elementKey, element)]);
        var stored = Assert.Single(await elements.GetElements(boardKey));

        await elements.ApplyModifications([new WhiteboardElementPropertyUpdate(elementKey, stored.Id, WhiteboardPropertyHelper.CreateProperty("obj1", "text", "sticker", "b"))]);

        var text = Assert.Single(await elements.GetElements(boardKey)).Properties["text"].Value;
        // The value comes back as a typed simple property holding the string, so the second write
        // replaced the first.
        Assert.Equal("b", Assert.IsType<WhiteboardSimplePropertyValue<string>>(text).Value);
    }

    [Fact]
    public async Task Create_OnBlockedTariff_IsRefused()
    {
        var domain = Domain(new Tariff(TalkProduct.Talk, "Legacy"));
        var board = Board(domain, IdGenerator.Generate(8));

        // The refusal happens before anything is stored, as the Get afterwards returning null
        // shows.
        await Assert.ThrowsAsync<PaymentRequiredException>(() => _whiteboards.Create(domain, board));
        Assert.Null(await _whiteboards.Get(domain.Id, board.Key));
    }

    [Fact]
    public async Task Create_WithoutPaidTariff_BlocksOwnersActiveBoard_AndPublishesIt()
    {
        // A domain with no tariffs. The owner's first board is created unblocked; the second
        // create reports a blockage, which lands on the first board and is published as a
        // WhiteboardsBlockedEvent carrying its key.
        var domain = Domain();
        var ownerId = IdGenerator.Generate(8);
        var first = Board(domain, ownerId);

        Assert.False((await _whiteboards.Create(domain, first)).BlockageOccured);
        Assert.True((await _whiteboards.Create(domain, Board(domain, ownerId))).BlockageOccured);

        Assert.True((await _whiteboards.Get(domain.Id, first.Key))!.IsBlocked);
        var harness = Services.GetRequiredService<ITestHarness>();
        Assert.True(await harness.Published.Any<WhiteboardsBlockedEvent>(m => m.Context.Message.WhiteboardKeys.Contains(first.Key)));
    }

    [Fact]
    public async Task Create_ByLicensedUser_InLicensedDomain_BlocksNothing()
    {
        var domain = Domain();
        // The domain has a licence and the owner is marked unlimited before either create, so the
        // second board blocks nothing and the first stays unblocked.
        domain.Features.Whiteboard.LicenseCount.Limit = 1;
        var ownerId = MongoDB.Bson.ObjectId.GenerateNewId().ToString();
        await Services.GetRequiredService<IUserFeatureLimitsServiceProvider>().GetUserFeatureLimitService(UserFeatureLimitType.Whiteboard)
                      .SetUserFeatureLimit(domain.Id, ownerId, new WhiteboardsUserFeatureLimitDefinition { UnlimitedWhiteboards = true });
        var first = Board(domain, ownerId);

        await _whiteboards.Create(domain, first);
        Assert.False((await _whiteboards.Create(domain, Board(domain, ownerId))).BlockageOccured);

        Assert.False((await _whiteboards.Get(domain.Id, first.Key))!.IsBlocked);
    }

    [Fact]
    public async Task Search_ByCreatorName_MatchesCapitalizedStoredName()
    {
        var domain = Domain(new Tariff(TalkProduct.Talk, "Standard"));
        // Only CreatedBy changes, giving the creator a first name and surname to search on. The
        // fresh domain makes the exact single-key result possible.
        var board = Board(domain, IdGenerator.Generate(8)) with { CreatedBy = new ResourceUserRef { Id = IdGenerator.Generate(8), Firstname = "Ivan", Surname = "Petrov" } };
        await _whiteboards.Create(domain, board);

        var found = await _whiteboards.Get(new WhiteboardSearchRequest { DomainId = domain.Id, SearchTerm = "Petrov" });

        Assert.Equal([board.Key], found.Items.Select(w => w.Key));
    }

    [Fact]
    public void UpdateGroup_WithUnknownNestedFields_IsReadWhole()
    {
        // The unknown fields "extra" and "meta" hold the same names, boardId and objId, as known
        // fields. The converter must skip them whole, so b1 and o1 survive, and it must still read
        // domainId, which comes after the array.
        const string json = """{"boardId":"b1","extra":{"boardId":"x"},"update":[{"objId":"o1","meta":{"objId":"x"},"prop":"text","type":"sticker","v":"a"}],"domainId":"d1"}""";

        var group = JsonSerializer.Deserialize<WhiteboardUpdateGroup>(json, new JsonSerializerOptions { Converters = { new WhiteboardUpdateGroupConverter() } })!;

        Assert.Equal(("b1", "d1"), (group.BoardId, group.DomainId));
        var property = Assert.IsType<WhiteboardSingleProperty>(Assert.Single(group.Update));
        Assert.Equal(("o1", "text"), (property.ObjId, property.Name));
    }

    [Fact]
    public void LinkAccess_GrantsOthersOnlyWhenShared()
    {
        // The owner and listed members have access whatever the link setting. A stranger gets in
        // only when the link scope is Domain, not None.
        var board = new Whiteboard { CreatedBy = new ResourceUserRef { Id = "owner" }, UserIds = ["member"] };
        Assert.True(board.IsAccessibleToUser("owner") && board.IsAccessibleToUser("member"));
        Assert.False((board with { LinkAccess = new ResourceLinkAccess(ResourceLinkAccessScope.None) }).IsAccessibleToUser("stranger"));
        Assert.True((board with { LinkAccess = new ResourceLinkAccess(ResourceLinkAccessScope.Domain) }).IsAccessibleToUser("stranger"));
    }

    [Fact]
    public void ViewLink_GivesViewerRole_EditLink_EditorRole()
    {
        // Only the link type varies; View maps to the viewer role and Edit to the editor role.
        WhiteboardLink Link(WhiteboardLinkType type) => new("id", "d1", "b1", "", "link", true, type, DateTime.UtcNow, null!, true);
        Assert.Equal(("viewer", "editor"), (Link(WhiteboardLinkType.View).ToRole(), Link(WhiteboardLinkType.Edit).ToRole()));
    }
}

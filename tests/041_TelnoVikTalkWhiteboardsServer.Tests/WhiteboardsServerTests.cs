/*
 * Runs the whiteboards server modules against a real MongoDB, each run in a freshly named
 * database, and checks several behaviours: update relay and storage, server lifetime per link,
 * member and element limits, and whether the session-state loop survives a failure. Build wires
 * the modules through the module manager and starts only the update sender and the store hosted
 * services, so updates put in the sender buffer are relayed and saved. Every test shares the one
 * static provider. RecordingMember captures raw messages, and Eventually polls until a probe
 * returns something other than null.
 */
using System.Text.Json;
using Backyard.Data;
using Backyard.Messaging;
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;
using MongoDB.Driver;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Ntp.Extensions;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Models.Modifications;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;
using TelnoVik.Talk.Whiteboards.Server.Cache;
using TelnoVik.Talk.Whiteboards.Server.Configuration;
using TelnoVik.Talk.Whiteboards.Server.Exceptions;
using TelnoVik.Talk.Whiteboards.Server.Extensions;
using TelnoVik.Talk.Whiteboards.Server.Sender;
using TelnoVik.Talk.Whiteboards.Server.Session;
using TelnoVik.Talk.Whiteboards.Server.Store;
using TelnoVik.Talk.Whiteboards.Services;

namespace TelnoVik.Talk.Whiteboards.Server.Tests;

/// <summary>
/// Pulls in the listed modules and registers the settings read from configuration. Configuration
/// must be set before the module manager configures this module.
/// </summary>
[DependsOn(typeof(WhiteboardsServerModule), typeof(WhiteboardsModule), typeof(UsersModule), typeof(UserDomainsModule), typeof(TelemetryMetricsModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Set by Build before Configure&lt;TestModule&gt; runs, because ConfigureDependencies reads
    /// it.
    /// </summary>
    public static IConfiguration Configuration = null!;

    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton(Configuration)
                    .AddMongoDbContext(Configuration)
                    .AddMemoryCache()
                    .AddSingleton<ITalkInMemoryCache, TalkInMemoryCache>()
                    .AddUsersSettings(Configuration)
                    .AddDomainCacheSettings(Configuration, 5d)
                    .AddSecretSettings(Configuration)
                    .AddWhiteboardHostSettings(Configuration)
                    .AddNtpSettings(Configuration)
                    .AddSingleton<IMessageSender, NoMessages>();
    }

    /// <summary>
    /// Publishing an event does nothing, so the server runs without a message broker.
    /// </summary>
    private class NoMessages : IMessageSender
    {
        public Task PublishEventAsync<T>(T message) where T : class => Task.CompletedTask;
    }
}

public class WhiteboardsServerTests
{
    /// <summary>
    /// Becomes the soft per-board element limit in configuration. The element-limit theory relies
    /// on it being 2.
    /// </summary>
    private const int ElementsLimit = 2;
    /// <summary>
    /// Static so that the provider and its database are built once and shared. xUnit creates a new
    /// class instance for each test.
    /// </summary>
    private static readonly IServiceProvider Services = Build();
    private readonly IWhiteboardsServerFactory _servers = Services.GetRequiredService<IWhiteboardsServerFactory>();

    private static IServiceProvider Build()
    {
        // Uses MONGO_URL when it is set, otherwise a local direct connection. The random database
        // name keeps runs from seeing each other's data.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "whiteboards_server_tests_" + IdGenerator.Generate(8)
        };
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
            ["Secret:SecretKey"] = Convert.ToBase64String(new byte[16]),
            ["Whiteboards:Host:SoftElementsPerBoardLimit"] = ElementsLimit.ToString(),
        }).Build();
        var services = new ServiceCollection().AddLogging();
        // Configuring TestModule also configures every module named in its DependsOn attribute.
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        var provider = services.BuildServiceProvider();
        // The sender and the store run as in the host; the other hosted services are not needed here.
        foreach (var service in provider.GetServices<IHostedService>().Where(s => s is WhiteboardUpdateSender or WhiteboardUpdateStoreHostedService))
            service.StartAsync(CancellationToken.None).GetAwaiter().GetResult();
        return provider;
    }

    /// <summary>
    /// maxUsers becomes the domain's conference user cap, which the join-limit test expects
    /// RegisterMember to enforce.
    /// </summary>
    private static async Task<UserDomain> AddDomain(int? maxUsers = null)
    {
        var domain = new UserDomain { Id = IdGenerator.Generate(8), Title = "Test", Features = { Conferencing = { MaxConferenceUsersCount = maxUsers } } };
        await Services.GetRequiredService<IExtendedRepository<UserDomain>>().AddAsync(domain);
        return domain;
    }

    private static WhiteboardSingleProperty Text(string objId, string text) => WhiteboardPropertyHelper.CreateProperty(objId, "text", "sticker", text);

    /// <summary>
    /// Polls up to 100 times, 100 ms apart, which is about ten seconds. It returns the first result
    /// that is not null and throws TimeoutException if none comes.
    /// </summary>
    private static async Task<T> Eventually<T>(Func<Task<T?>> probe) where T : class
    {
        for (var i = 0; i < 100; i++)
        {
            if (await probe() is { } result)
                return result;
            await Task.Delay(100);
        }

        throw new TimeoutException();
    }

    [Fact]
    public async Task Update_FromOneMember_ReachesTheOther_IsStored_AndCloseDropsTheServer()
    {
        var domain = await AddDomain();
        var boardKey = new WhiteboardKey(domain.Id, WhiteboardsHelper.CreateKey());
        var stored = new WhiteboardElement { BoardKey = boardKey, ObjId = "obj1", Properties = { ["text"] = Text("obj1", "a") } };
        // obj1 is stored before the server exists, so the board already has one element when the
        // update adds obj2.
        await Services.GetRequiredService<IWhiteboardElementService>().ApplyModifications([new WhiteboardElementInsert(new(boardKey, "obj1"), stored)]);

        var server = await _servers.EnsureServer(domain.Id, boardKey.BoardId, "link" + boardKey.BoardId, WhiteboardLinkType.Edit);
        var first = new RecordingMember();
        var second = new RecordingMember();
        await server.RegisterMember(first);
        await server.RegisterMember(second);

        // The update carries the first member's session id, so the sender should pass it to the
        // second member only.
        var update = new WhiteboardUpdateGroup(domain.Id, first.SessionId, boardKey.BoardId, [Text("obj2", "b")]);
        Services.GetRequiredService<IWhiteboardUpdateSenderBuffer>().Send(update);

        var received = (await Eventually(() => Task.FromResult(second.Messages.FirstOrDefault()))).RootElement;
        Assert.Equal("board_update", received.GetProperty("type").GetString());
        Assert.Equal("obj2", received.GetProperty("value").GetProperty("update")[0].GetProperty("objId").GetString());
        // The member who sent the update gets no echo of it.
        Assert.Empty(first.Messages);

        var elements = Services.GetRequiredService<IWhiteboardElementService>();
        // Saving happens in the background store service, so the test polls until obj2 appears.
        var saved = await Eventually(async () => (await elements.GetElements(boardKey)).FirstOrDefault(e => e.ObjId == "obj2"));
        Assert.Equal("b", Assert.IsType<WhiteboardSimplePropertyValue<string>>(saved.Properties["text"].Value).Value);

        // Removing the last member drops the server, so looking the link up afterwards gives null.
        server.RemoveMember(first.SessionId);
        server.RemoveMember(second.SessionId);
        Assert.Null(_servers.GetServer(domain.Id, "link" + boardKey.BoardId));
    }

    [Fact]
    public async Task Leave_FromAServerDroppedMeanwhile_KeepsTheLinksNewServer()
    {
        var domain = await AddDomain();
        var dropped = await _servers.EnsureServer(domain.Id, "board", "link", WhiteboardLinkType.Edit);
        var first = new RecordingMember();
        var late = new RecordingMember();
        await dropped.RegisterMember(first);
        // The late member got the server before the last member left, and joins it after.
        dropped.RemoveMember(first.SessionId);
        // The dropped server is no longer registered for the link, but the late member still joins
        // it.
        await dropped.RegisterMember(late);

        // The link's previous server was dropped, so this call makes a new one.
        var current = await _servers.EnsureServer(domain.Id, "board", "link", WhiteboardLinkType.Edit);
        await current.RegisterMember(new RecordingMember());
        // The late member leaving the old server must not remove the new server from the lookups
        // by link and by board.
        dropped.RemoveMember(late.SessionId);

        Assert.Same(current, _servers.GetServer(domain.Id, "link"));
        Assert.Same(current, Assert.Single(_servers.GetServers(domain.Id, "board")));
    }

    [Fact]
    public async Task Join_PastTheDomainsConferenceLimit_IsRefused()
    {
        // A cap of one member means the second registration must be refused.
        var domain = await AddDomain(maxUsers: 1);
        var server = await _servers.EnsureServer(domain.Id, "board", "link", WhiteboardLinkType.Edit);
        var first = new RecordingMember();
        await server.RegisterMember(first);

        await Assert.ThrowsAsync<WhiteboardMemberLimitReachedException>(() => server.RegisterMember(new RecordingMember()));
        // The refused member must not stay registered on the server.
        Assert.Equal([first.SessionId], server.GetMembers().Select(m => m.SessionId));
    }

    [Theory]
    [InlineData("obj3", "sticker", true)]   // a third element passes the limit of two
    [InlineData("obj1", "sticker", false)]  // changes to an existing element always pass
    [InlineData("obj3", "member", false)]   // member state is not stored, so it adds no element
    public void Update_AddingElementsPastTheBoardLimit_IsRefused(string objId, string type, bool refused)
    {
        var cache = Services.GetRequiredService<IWhiteboardCache>();
        var boardKey = new WhiteboardKey(IdGenerator.Generate(8), "board");
        // Two elements fill the limit of two exactly, which is the starting point for every case.
        cache.TryAddElements(boardKey, new[] { "obj1", "obj2" }.Select(id => new WhiteboardElement { BoardKey = boardKey, ObjId = id, Properties = { ["text"] = Text(id, "a") } }));

        // CheckLimitExceeded returning true means the update is refused.
        Assert.Equal(refused, cache.CheckLimitExceeded(boardKey, [WhiteboardPropertyHelper.CreateProperty(objId, "text", type, "x")]));
    }

    [Fact]
    public async Task SessionState_AfterAFailedPass_KeepsProcessing()
    {
        // GetAll throws on its first call only, so the first pass of the loop fails.
        var events = new FailingOnceDisconnectEvents();
        var service = new WhiteboardSessionStateHostService(events, _servers, Services.GetRequiredService<IWhiteboardUpdateSenderBuffer>(),
            new WhiteboardSessionStateConfiguration { CheckInterval = TimeSpan.FromMilliseconds(20) }, NullLogger<WhiteboardSessionStateHostService>.Instance);

        await service.StartAsync(CancellationToken.None);
        // Three or more calls show the loop ran again after the failed first pass. The 20 ms
        // interval keeps this quick, and if the loop had stopped, Eventually would time out.
        await Eventually(() => Task.FromResult(events.Calls >= 3 ? "" : null));
        await service.StopAsync(CancellationToken.None);
    }

    private class FailingOnceDisconnectEvents : IWhiteboardDisconnectEventService
    {
        public int Calls;
        public void Add(WhiteboardDisconnectEvent disconnectEvent) { }
        /// <summary>
        /// Calls counts every pass. Only the first one throws, and later passes get an empty list.
        /// </summary>
        public IEnumerable<WhiteboardDisconnectEvent> GetAll() => ++Calls == 1 ? throw new InvalidOperationException() : [];
        public void Remove(WhiteboardDisconnectEvent disconnectEvent) { }
        public void Remove(IEnumerable<WhiteboardDisconnectEvent> disconnectEvents) { }
    }

    private class RecordingMember : IWhiteboardMember
    {
        public List<JsonDocument> Messages { get; } = [];
        public string SessionId { get; } = IdGenerator.Generate(8);
        public string SessionHash => SessionId;
        public UserInfo User { get; } = UserInfo.Create(IdGenerator.Generate(8), "Иванов", "Иван", "key", "ivanov");
        public UserGeoInfo GeoInfo { get; } = new();
        public bool IsAlive => true;

        /// <summary>
        /// Throws so that any message sent through the typed path fails the test. Relayed updates
        /// are expected to arrive through SendRaw.
        /// </summary>
        public Task Send<T>(string action, T data) => throw new NotSupportedException();

        public Task SendRaw(byte[] message)
        {
            // SendRaw can run on the sender's background work while the test is polling, so adds
            // to the list are locked.
            lock (Messages)
                Messages.Add(JsonDocument.Parse(message));
            return Task.CompletedTask;
        }
    }
}

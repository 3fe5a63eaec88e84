/*
 * Builds a dependency graph from DlpEventsProducersModule and UsersModule over a MongoDB database
 * with a random name, with the message sender replaced by an in-memory recorder. It checks which
 * conference events the producer publishes. Build must fill TestModule's static configuration
 * before ModuleManager configures the module, and the provider is built once for the whole class.
 * Each test stores a room first and then produces an event that names that room, so the event
 * refers to a room present in the database.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Messaging;
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Dlp.Common.Models.Vcs;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Rooms.Entities;
using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Dlp.EventsProducers.Tests;

[DependsOn(typeof(DlpEventsProducersModule), typeof(UsersModule))]
public class TestModule : IModule
{
    /// <summary>
    /// Set by DlpEventsProducerTests.Build before Configure&lt;TestModule&gt; runs;
    /// ConfigureDependencies reads it, so it must not be configured earlier.
    /// </summary>
    public static IConfiguration Configuration = null!;

    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // The shared RecordingSender is registered as the message sender, so tests can see what
        // was published.
        dependencies.AddSingleton(Configuration)
                    .AddMongoDbContext(Configuration["MongoDb:CommonConnectionString"]!)
                    .AddMemoryCache()
                    .AddSingleton<ITalkInMemoryCache, TalkInMemoryCache>()
                    .AddUsersSettings(Configuration)
                    .AddDomainCacheSettings(Configuration, 5d)
                    .AddSingleton<IMessageSender>(DlpEventsProducerTests.Sender);
    }
}

public class DlpEventsProducerTests
{
    /// <summary>
    /// Declared before Services because static fields initialize in text order, and Build registers
    /// this instance; it must already exist when Services is built.
    /// </summary>
    public static readonly RecordingSender Sender = new();
    private static readonly IServiceProvider Services = Build();

    private static IServiceProvider Build()
    {
        // MONGO_URL overrides the local default, and a random suffix gives each run its own
        // database.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "dlp_producers_tests_" + IdGenerator.Generate(8)
        };
        TestModule.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = url.ToString(),
        }).Build();
        var services = new ServiceCollection().AddLogging();
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TestModule>();
        return services.BuildServiceProvider();
    }

    private static async Task<ConferenceStartedEvent> Produce(bool satisfied, bool stream)
    {
        var room = new Room { Id = MongoDB.Bson.ObjectId.GenerateNewId().ToString(), DomainId = "d1", Name = IdGenerator.Generate(8), IsStream = stream };
        await Services.GetRequiredService<IExtendedRepository<Room>>().AddAsync(room);
        // The event starts with only the domain and room name; after Produce it carries a
        // ConferenceKey and Version 1, as the first test checks.
        var @event = new ConferenceStartedEvent { DomainId = room.DomainId, RoomName = room.Name };
        await Services.GetRequiredService<IDlpEventsProducer>().Produce(new DlpSendRequirement(satisfied), @event);
        return @event;
    }

    [Fact]
    public async Task ConferenceEvent_IsPublished_WithItsConferenceKey()
    {
        var @event = await Produce(satisfied: true, stream: false);

        Assert.Contains(@event, Sender.Published);
        Assert.False(string.IsNullOrEmpty(@event.ConferenceKey));
        Assert.Equal(1, @event.Version);
    }

    /// <summary>
    /// With (false, false) the requirement is not satisfied; with (true, true) it is satisfied but
    /// the room is a stream. In both cases this event must not be published.
    /// </summary>
    [Theory]
    [InlineData(false, false)]
    [InlineData(true, true)]
    public async Task Event_NotRequiredOrOfAStreamRoom_IsDropped(bool satisfied, bool stream)
    {
        var @event = await Produce(satisfied, stream);

        Assert.DoesNotContain(@event, Sender.Published);
    }

    [Fact]
    public async Task AnonymousWsUser_BecomesAnAnonymousDlpUser()
    {
        // An anonymous socket user maps to a DLP user of type Anonymous whose user id is the
        // anonymous id a1.
        var user = await Services.GetRequiredService<IDlpUsersService>().GetDlpUser(WsUserInfo.CreateAnonymous("d1", "Гость", "a1", ""));

        Assert.Equal(DlpUserType.Anonymous, user!.UserType);
        Assert.Equal("a1", user.UserId);
    }

    public class RecordingSender : IMessageSender
    {
        /// <summary>
        /// Holds the messages published by every test in the class, so the assertions look for a
        /// specific event instance rather than counting.
        /// </summary>
        public readonly System.Collections.Concurrent.ConcurrentBag<object> Published = [];

        public Task PublishEventAsync<T>(T message) where T : class
        {
            Published.Add(message);
            return Task.CompletedTask;
        }
    }
}

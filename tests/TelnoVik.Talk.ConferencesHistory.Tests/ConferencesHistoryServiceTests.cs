/*
 * Tests GetOrAddCurrentConference against MongoDB, using a service provider built once per class
 * with a randomly named database. The service finds or creates the current conference for a domain
 * and room. The tests read the results back, and they end a conference directly through the
 * repository to see what the next call returns.
 */
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.ConferencesHistory.Entities;
using TelnoVik.Talk.ConferencesHistory.Services;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.ConferencesHistory.Tests;

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017, or MONGO_URL.
/// </summary>
public class ConferencesHistoryServiceTests
{
    private static readonly IServiceProvider Services = Build();
    private readonly IConferencesHistoryService _service = Services.GetRequiredService<IConferencesHistoryService>();
    private readonly IExtendedRepository<ConferenceHistory> _repository = Services.GetRequiredService<IExtendedRepository<ConferenceHistory>>();

    private static IServiceProvider Build()
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_conferences_history_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        var services = new ServiceCollection().AddLogging();
        // The Mongo module, the context bound to the connection string and the conference history
        // module are registered in that order into one container.
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        new ConferenceHistoryModule().ConfigureDependencies(services);
        return services.BuildServiceProvider();
    }

    [Fact]
    public async Task Conference_is_stored_once_and_read_back_for_the_room()
    {
        var room = Guid.NewGuid().ToString("N");

        var added = await _service.GetOrAddCurrentConference("domain", room);
        // A conference that has not ended is returned as is, even with startIfEnded. The same room
        // in another domain gets its own conference with a different key.
        var read = await _service.GetOrAddCurrentConference("domain", room, startIfEnded: true);
        var otherDomain = await _service.GetOrAddCurrentConference("other", room);

        Assert.False(string.IsNullOrEmpty(added.Key));
        Assert.Equal(added.Key, read.Key);
        Assert.Equal(room, read.RoomName);
        Assert.NotEqual(added.Key, otherDomain.Key);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Ended_conference_is_kept_or_followed_by_a_new_one(bool startIfEnded)
    {
        var room = Guid.NewGuid().ToString("N");
        var ended = await _service.GetOrAddCurrentConference("domain", room);
        // Sets EndTime directly in the store so that the next call sees an ended conference.
        await _repository.TryUpdateOne(ended.Id, c => c.EndTime, () => DateTime.UtcNow);

        var current = await _service.GetOrAddCurrentConference("domain", room, startIfEnded);

        // With startIfEnded false, the ended conference comes back with its EndTime set. With
        // true, a new conference with a new key and no EndTime takes its place.
        Assert.Equal(startIfEnded, current.Key != ended.Key);
        Assert.Equal(startIfEnded, current.EndTime == null);
    }
}

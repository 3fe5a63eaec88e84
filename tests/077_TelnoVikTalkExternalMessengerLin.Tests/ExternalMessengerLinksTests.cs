/*
 * Checks two things: a link between a conference and a messenger chat is created only once and
 * shows up as the room's active resource, and accessible messenger rooms are paged in key order.
 * The static Services provider is built once with a randomly named database and shared by both
 * tests. The first test therefore uses a fresh Guid room to keep its conference and link apart
 * from anything else stored there.
 */
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using Talk.Platform.Common;
using Talk.Platform.Common.Configuration;
using TelnoVik.Talk.ConferencesHistory;
using TelnoVik.Talk.ConferencesHistory.Services;
using TelnoVik.Talk.ExternalMessengerLinks.Entities;
using TelnoVik.Talk.ExternalMessengerLinks.Extensions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.ExternalMessengerLinks.Tests;

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017, or MONGO_URL.
/// </summary>
public class ExternalMessengerLinksTests
{
    private static readonly IServiceProvider Services = Build();

    private static IServiceProvider Build()
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_messenger_links_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        var services = new ServiceCollection().AddLogging();
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        new CommonModule().ConfigureDependencies(services);
        services.AddSingleton(new SecretConfiguration { SecretKey = Convert.ToBase64String(new byte[16]) });
        new ConferenceHistoryModule().ConfigureDependencies(services);
        new ExternalMessengerLinksModule().ConfigureDependencies(services);
        return services.BuildServiceProvider();
    }

    [Fact]
    public async Task Link_is_created_once_and_found_as_the_rooms_active_chat()
    {
        var links = Services.GetRequiredService<IExternalMessengerLinkRepository>();
        var room = Guid.NewGuid().ToString("N");
        // The fresh room's current conference supplies the messenger link ref that keys every link
        // call below.
        var conference = await Services.GetRequiredService<IConferencesHistoryService>().GetOrAddCurrentConference("domain", room);

        var created = await links.GetOrCreate("domain", conference.GetMessengerLinkRef(), "chat-1");
        // A second GetOrCreate with another chat id returns the existing link, so again still
        // carries chat-1: the first chat id wins.
        var again = await links.GetOrCreate("domain", conference.GetMessengerLinkRef(), "chat-2");
        var found = await links.Get("domain", conference.GetMessengerLinkRef());
        // The room's active resources are read for a user built from an id alone. The single
        // expected entry has the linked chat id as its key.
        var active = await Services.GetRequiredService<IActiveResourceService>()
                                   .GetActiveResources("domain", room, UserInfo.Create("user", null, null, null, null))
                                   .ToListAsync();

        Assert.Equal("chat-1", again.MessengerRoomId);
        Assert.Equal(created.Id, found.Id);
        Assert.Equal("chat-1", Assert.Single(active).ResourceKey);
        // The same ref under another domain id finds nothing, so a link is looked up by domain as
        // well as by ref.
        Assert.Null(await links.Get("other", conference.GetMessengerLinkRef()));
    }

    [Fact]
    public async Task Messenger_rooms_are_paged_by_key_to_the_end()
    {
        var service = Services.GetRequiredService<IResourceService>();
        // The keys are given unsorted. Three pages of size 2 hold 2 + 2 + 1 rooms in ascending key
        // order, and the last page's NextPageToken is null.
        string[] keys = ["e", "a", "d", "b", "c"];

        var first = await service.GetAccessibleForUser("domain", keys, "user", 2);
        // Each later call passes the previous page's token so paging continues where it stopped.
        var second = await service.GetAccessibleForUser("domain", keys, "user", 2, first.NextPageToken);
        var third = await service.GetAccessibleForUser("domain", keys, "user", 2, second.NextPageToken);

        Assert.Equal(["a", "b", "c", "d", "e"], first.Entities.Concat(second.Entities).Concat(third.Entities).Select(r => r.Key));
        Assert.Null(third.NextPageToken);
    }
}

using System.Collections.Concurrent;
using Microsoft.Extensions.DependencyInjection;
using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Exceptions;
using Talk.Platform.EventBus.Api.Models;
using Talk.Platform.EventBus.Api.Models.Presence;

namespace Talk.Platform.EventBus.Api.Client.Tests;

public class EventBusApiClientTests : IClassFixture<EventBusStandIn>
{
    private readonly EventBusStandIn _standIn;

    public EventBusApiClientTests(EventBusStandIn standIn) => _standIn = standIn;

    [Fact]
    public async Task State_updates_change_the_presence_status_read_back()
    {
        var client = CreateClient(EventBusStandIn.ApiKey);

        var statuses = new List<PresenceStatus>();
        // Each event is followed at once by a state read, so the list records the status after
        // every step: Online gives Online, EnterMeeting with a room gives OnMeeting, and Offline
        // gives Offline.
        foreach (var (presenceEvent, room) in new[] { (PresenceEvent.Online, null), (PresenceEvent.EnterMeeting, "room-1"), (PresenceEvent.Offline, (string?)null) })
        {
            var update = new StateUpdateRequest<PresenceStatusStateUpdatePayload>
            {
                EventType = EventType.PresenceStatus,
                DomainId = "domain-1",
                UserId = "user-1",
                Payload = new PresenceStatusStateUpdatePayload { Event = presenceEvent, DeviceId = "device-1", RoomName = room }
            };
            (await client.PostStateUpdate([update])).EnsureSuccessful("update");
            var state = await client.GetState<PresenceStatusStateUpdateResponse>(EventType.PresenceStatus, "domain-1", "user-1");
            statuses.Add(state.EnsureResponse("state")!.Status);
        }

        Assert.Equal([PresenceStatus.Online, PresenceStatus.OnMeeting, PresenceStatus.Offline], statuses);
    }

    [Fact]
    public async Task Subscriber_gets_the_events_of_its_domains_again_until_acknowledged()
    {
        var client = CreateClient(EventBusStandIn.ApiKey);
        var received = new ConcurrentQueue<string>();
        await using var subscription = await client.Subscribe("consumer-1", [EventType.PresenceStatus], new SubscribeFilters { DomainIds = ["domain-2"] });
        // The handler is synchronous, so it blocks on the acknowledgement. Only the event for user
        // "acknowledged" is acknowledged, which leaves the "unacknowledged" one to be delivered
        // again.
        subscription.OnEvent += (_, message) =>
        {
            var userId = message.Payload.GetProperty("userId").GetString()!;
            received.Enqueue(userId);
            if (userId == "acknowledged")
                subscription.Acknowledge(message.SubscriptionId, message.EventId).GetAwaiter().GetResult();
        };
        // Waits so that the subscription is in place before any event is posted.
        await Task.Delay(2000);

        foreach (var (domainId, userId) in new[] { ("domain-2", "acknowledged"), ("domain-2", "unacknowledged"), ("other-domain", "filtered") })
            (await client.PostEvent(EventType.PresenceStatus, domainId, new PresenceStatusEventPayload { Status = PresenceStatus.Online, UserId = userId })).EnsureSuccessful("event");

        // Polls every 100 ms, for at most about 10 s, until the unacknowledged event has arrived
        // twice, which shows that a redelivery happened.
        for (var i = 0; i < 100 && received.Count(u => u == "unacknowledged") < 2; i++)
            await Task.Delay(100);
        await Task.Delay(2 * EventBusStandIn.AckTimeoutMs);

        Assert.True(received.Count(u => u == "unacknowledged") >= 2);
        Assert.Single(received, u => u == "acknowledged");
        Assert.DoesNotContain("filtered", received);
    }

    [Fact]
    public async Task An_event_larger_than_one_receive_buffer_reaches_the_subscriber()
    {
        var client = CreateClient(EventBusStandIn.ApiKey);
        var received = new TaskCompletionSource<string>();
        await using var subscription = await client.Subscribe("consumer-large", [EventType.PresenceStatus], new SubscribeFilters { DomainIds = ["domain-large"] });
        subscription.OnEvent += (_, message) => received.TrySetResult(message.Payload.GetProperty("userId").GetString()!);
        await Task.Delay(2000);

        // A 6000-character user id makes the event span more than one receive buffer. The
        // assertion below passes only if the subscriber gets the whole id back intact.
        var userId = new string('u', 6000);
        (await client.PostEvent(EventType.PresenceStatus, "domain-large", new PresenceStatusEventPayload { Status = PresenceStatus.Online, UserId = userId })).EnsureSuccessful("event");

        // Fails with a TimeoutException after 10 s if no event arrives.
        Assert.Equal(userId, await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task A_refused_api_key_comes_back_as_unauthenticated_access()
    {
        var client = CreateClient("wrong-key");

        var response = await client.GetState<PresenceStatusStateUpdateResponse>(EventType.PresenceStatus, "domain-1", "user-1");

        // With forwardBusinessErrors set, the refused request must surface as
        // TalkApiUnauthenticatedAccessException with its error details attached, rather than as a
        // generic failure.
        var exception = Assert.Throws<TalkApiUnauthenticatedAccessException>(() => response.EnsureResponse("state", forwardBusinessErrors: true));
        Assert.Equal("Unauthorized", exception.Error?.ErrorCode);
    }

    private EventBusApiClient CreateClient(string apiKey)
    {
        var services = new ServiceCollection().AddLogging();
        new TalkClientCommonModule().ConfigureDependencies(services);
        var sender = services.BuildServiceProvider().GetRequiredService<ITalkApiSender>();
        var configuration = new EventBusApiClientConfiguration(
            new Uri($"http://127.0.0.1:{_standIn.Port}"), apiKey, TimeSpan.FromSeconds(5), "tests",
            new Uri($"ws://127.0.0.1:{_standIn.Port}/v1/subscribe"));
        return new EventBusApiClient(sender, configuration);
    }
}

/*
 * Exercises the messaging service both over a RabbitMQ broker and in process. The first test
 * starts a MassTransit bus and registers TopicMessageEventConsumer as the broadcasting consumer.
 * It then expects a message sent through IMessagingService to reach a local subscriber, carried by
 * that consumer's call to OnMessage. The second test never starts the bus and calls OnMessage
 * directly to check who receives a message: only other subscribers of the same topic. Subscriber
 * records each delivery both in a list and in a one-shot task that the first test can await.
 */
using MassTransit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Talk.Platform.Common.Data;
using TelnoVik.Talk.Messaging.Domain;
using TelnoVik.Talk.Messaging.Events;
using TelnoVik.Talk.Messaging.Extensions.Endpoints;
using TelnoVik.Talk.Messaging.Extensions.Extensions;
using TelnoVik.Talk.Messaging.Extensions.Services;

namespace TelnoVik.Talk.Messaging.Tests;

public class MessagingServiceTests
{
    // Broker from the RabbitMq section; without one, 127.0.0.1:5672 guest/guest.
    [Fact]
    public async Task SendMessage_ReachesRareBroadcastingConsumerOverBroker()
    {
        // Only environment variables feed this configuration; no settings file is read.
        var configuration = new ConfigurationBuilder().AddEnvironmentVariables().Build();
        var services = new ServiceCollection().AddLogging();
        new MessagingModule().ConfigureDependencies(services);
        services.AddMessaging(configuration.GetMessagingSettings(messageTtlHours: 1))
                .AddRareBroadcastingConsumer<TopicMessageEventConsumer>();
        await using var provider = services.BuildServiceProvider();
        var bus = provider.GetRequiredService<IBusControl>();
        // The 30-second token bounds only the start. If the broker can't be reached, StartAsync
        // throws and the test ends before anything is subscribed.
        await bus.StartAsync(new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token);
        try
        {
            var messaging = provider.GetRequiredService<IMessagingService>();
            var receiver = new Subscriber("receiver");
            messaging.Subscribe("ws_d1_chat", receiver);

            await messaging.SendMessage("ws_d1_chat", "sender", new TopicMessage("chat", "hello"));

            // Awaits the first delivery. WaitAsync throws TimeoutException after 30 seconds, so a
            // lost message fails the test instead of hanging it.
            var received = await receiver.Received.Task.WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal(("chat", "hello"), (received.Topic, received.Content));
        }
        finally
        {
            // Runs even when the wait times out or the assertion fails, so the bus is stopped
            // before the await using disposes the provider.
            await bus.StopAsync();
        }
    }

    [Fact]
    public async Task OnMessage_DeliversToOtherSubscribersOfTopicUntilUnsubscribed()
    {
        var services = new ServiceCollection().AddLogging();
        new MessagingModule().ConfigureDependencies(services);
        // An empty configuration is enough because the bus is registered but never started; this
        // test drives OnMessage directly.
        services.AddMessaging(new ConfigurationBuilder().Build().GetMessagingSettings(messageTtlHours: 1));
        var messaging = services.BuildServiceProvider().GetRequiredService<IMessagingService>();
        var (sender, peer, other) = (new Subscriber("a"), new Subscriber("b"), new Subscriber("c"));
        messaging.Subscribe("t1", sender);
        messaging.Subscribe("t1", peer);
        messaging.Subscribe("t2", other);

        // The sender id "a" matches sender's SubscriberId, so sender is skipped. peer is the only
        // other subscriber of t1 and gets "first", while other listens on t2 and gets nothing.
        await messaging.OnMessage("t1", "a", new TopicMessage("t1", "first"));
        messaging.UnSubscribe("t1", peer);
        // After UnSubscribe, t1 holds only the sender, so "second" reaches nobody and peer's list
        // stays at one entry.
        await messaging.OnMessage("t1", "a", new TopicMessage("t1", "second"));

        Assert.Equal(["first"], peer.Contents);
        Assert.Empty(sender.Contents);
        Assert.Empty(other.Contents);
    }

    /// <summary>
    /// Bridges broker events to the local service by handing each consumed TopicMessageEvent to
    /// OnMessage with its topic, sending subscriber id and message. The overrides give the base
    /// consumer a Topic log property and an error template with the topic filled in.
    /// </summary>
    public class TopicMessageEventConsumer(IMessagingService messaging, ILogger<TopicMessageEventConsumer> logger)
        : TalkConsumer<TopicMessageEvent>(logger)
    {
        public override Task ConsumeAsync(TopicMessageEvent message, CancellationToken cancellationToken) =>
            messaging.OnMessage(message.Topic, message.SubscriberId, message.Message);

        protected override (string, object)[] GetLogProperties(TopicMessageEvent message) => [("Topic", message.Topic)];

        protected override (string, object[]) GetErrorLogInfo(TopicMessageEvent message, Exception exception) =>
            ("Topic message for {Topic} failed", [message.Topic]);
    }

    private class Subscriber(string id) : ITopicSubscriber
    {
        /// <summary>
        /// RunContinuationsAsynchronously keeps the awaiting test code from running inline inside
        /// TrySetResult on the delivering thread.
        /// </summary>
        public TaskCompletionSource<TopicMessage> Received { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
        public List<string> Contents { get; } = [];

        public Task<bool> MessageReceived(TopicMessage message)
        {
            Contents.Add(message.Content);
            // TrySetResult keeps only the first message and ignores later ones instead of
            // throwing, while Contents still records every delivery in order.
            Received.TrySetResult(message);
            return Task.FromResult(true);
        }

        public string SubscriberId => id;
        public bool IsAnonymous => false;
        public string UserId => id;
        public string Host => "test";
        public DeviceType DeviceType => default;
        public string WebAppVersion => "1";
        public string DomainId => "d1";
    }
}

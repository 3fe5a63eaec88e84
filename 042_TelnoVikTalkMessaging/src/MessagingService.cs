/*
 * Keeps an in-memory map from each topic name to an immutable array of its subscribers, and moves
 * messages in two directions. The topic SendMessage wraps a message in a TopicMessageEvent and
 * publishes it through the message sender. OnMessage hands a message for a topic to that topic's
 * local subscribers. The device-type SendMessage skips the sender and delivers straight to
 * matching subscribers across all topics. Subscribe and UnSubscribe edit the shared map.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;

using Microsoft.Extensions.Logging;

using Backyard.Messaging;

using Talk.Platform.Common.Data;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.Messaging.Domain;
using TelnoVik.Talk.Messaging.Events;

namespace TelnoVik.Talk.Messaging;

internal class MessagingService : IMessagingService
{
    public MessagingService(IMessageSender messageSender, ILogger<MessagingService> logger)
    {
        _messageSender = messageSender;
        _logger = logger;
        // Immutable arrays let a reader enumerate a snapshot while another thread replaces the
        // entry.
        _topics = new ConcurrentDictionary<string, ImmutableArray<ITopicSubscriber>>();
    }

    public async Task SendMessage(string topic, string subscriberId, TopicMessage topicMessage)
    {
        _logger.LogDebug("Sending broadcast client message for topic {topic} to {subscriberId} - {messageTopic}: {message}", topic, subscriberId, topicMessage.Topic, topicMessage.Content);
        await _messageSender.PublishEventAsync(new TopicMessageEvent
        {
            Message = topicMessage,
            Topic = topic,
            SubscriberId = subscriberId,
        });
    }

    public Task SendPersonalMessage(string domainId, string userId, object content)
    {
        var topic = MessagingTopicBuilder.BuildPersonalTopic(domainId, userId);
        // Example: domain d1 and user u7 give personal_d1_u7, which is both the publish target and
        // the message's own Topic.
        return SendMessage(topic, string.Empty, new TopicMessage(topic, content));
    }

    public void Subscribe(string topic, ITopicSubscriber subscriber)
    {
        // A new topic starts as a one-element array; an existing topic gets a new array with the
        // subscriber appended. Adding the same subscriber twice stores it twice, and it then
        // receives each message twice.
        _topics.AddOrUpdate(topic,
                            ImmutableArray.Create(subscriber),
                            (_, oldValue) => oldValue.Add(subscriber));
    }

    public void UnSubscribe(string topic, ITopicSubscriber subscriber)
    {
        _logger.LogDebug("Unsubscribe {subscriber} from topic {topic}", subscriber, topic);
        _topics.SafeRemove(topic, subscriber);
    }

    public IEnumerable<ITopicSubscriber> GetAllSubscribers(string topic)
    {
        // An unknown topic yields an empty sequence rather than null.
        return !_topics.TryGetValue(topic, out var subscribers) ? [] : subscribers;
    }

    public async Task OnMessage(string topic, string clientId, TopicMessage topicMessage)
    {
        if (!_topics.TryGetValue(topic, out var subscribers))
            return;
        // Leaves out the subscriber whose id equals clientId. Each delivery is awaited before the
        // next one starts, and the returned bool is ignored.
        var filteredSubscribers = subscribers.Where(x => x.SubscriberId != clientId);
        foreach (var subscriber in filteredSubscribers)
            await subscriber.MessageReceived(topicMessage);
    }

    public async Task SendMessage(DeviceType[] deviceTypes, TopicMessage topicMessage, string domainId = null)
    {
        // An empty device list selects nobody, so the method returns before it scans all the
        // topics.
        if (deviceTypes.Length == 0)
            return;

        // A blank domainId matches every domain. DistinctBy keeps the first subscriber for each
        // id, so a subscriber on several topics gets the message once.
        var subscribers = _topics.SelectMany(t => t.Value)
                                 .Where(x => (string.IsNullOrWhiteSpace(domainId) || x.DomainId == domainId) && deviceTypes.Contains(x.DeviceType))
                                 .DistinctBy(x => x.SubscriberId);

        foreach (var subscriber in subscribers)
            await subscriber.MessageReceived(topicMessage);
    }

    private readonly IMessageSender _messageSender;
    private readonly ILogger<MessagingService> _logger;
    private readonly ConcurrentDictionary<string, ImmutableArray<ITopicSubscriber>> _topics;
}

/*
 * Contract for topic messaging: publishing messages outward, keeping subscriber lists per topic,
 * and handing incoming messages to local subscribers.
 */
using Talk.Platform.Common.Data;
using TelnoVik.Talk.Messaging.Domain;

namespace TelnoVik.Talk.Messaging;

public interface IMessagingService
{
    Task SendMessage(string topic, string subscriberId, TopicMessage message);

    Task SendPersonalMessage(string domainId, string userId, object content);

    void Subscribe(string topic, ITopicSubscriber subscriber);

    void UnSubscribe(string topic, ITopicSubscriber subscriber);

    IEnumerable<ITopicSubscriber> GetAllSubscribers(string topic);

    Task OnMessage(string topic, string subscriberId, TopicMessage message);

    /// <summary>
    /// Unlike the topic overload, this one delivers directly to local subscribers chosen by device
    /// type and, optionally, by domain.
    /// </summary>
    Task SendMessage(DeviceType[] deviceTypes, TopicMessage message, string domainId = null);
}

/*
 * Internal contract for one topic that manages its subscribers and notifies them of a message.
 */
using TelnoVik.Talk.Messaging.Domain;

namespace TelnoVik.Talk.Messaging;

internal interface ITopic
{
    Task NotifySubscribers(string subscriberId, TopicMessage message);

    void Subscribe(ITopicSubscriber subscriber);

    void UnSubscribe(ITopicSubscriber subscriber);

    IEnumerable<ITopicSubscriber> GetAllSubscribers();
}

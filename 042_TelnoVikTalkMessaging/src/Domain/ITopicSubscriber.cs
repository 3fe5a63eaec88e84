/*
 * Describes a receiver that takes delivered topic messages and exposes the identity, device and
 * domain values used to filter broadcasts.
 */
using Talk.Platform.Common.Data;

namespace TelnoVik.Talk.Messaging.Domain;

public interface ITopicSubscriber
{
    Task<bool> MessageReceived(TopicMessage message);

    string SubscriberId { get; }

    bool IsAnonymous { get; }

    string UserId { get; }

    string Host { get; }

    DeviceType DeviceType { get; }

    string WebAppVersion { get; }

    string DomainId { get; }
}

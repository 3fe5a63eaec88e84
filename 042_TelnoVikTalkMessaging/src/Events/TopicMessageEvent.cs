/*
 * Payload published through the message sender that pairs a message with its target topic and
 * subscriber id.
 */
using TelnoVik.Talk.Messaging.Domain;

namespace TelnoVik.Talk.Messaging.Events;

public class TopicMessageEvent
{
    public TopicMessage Message { get; set; }
    public string Topic { get; set; }
    public string SubscriberId { get; set; }
}

/*
 * Holds a topic name and its text content, which is delivered to subscribers.
 */
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.Messaging.Domain;

public class TopicMessage
{
    public TopicMessage()
    {
    }

    public TopicMessage(string topic, string content)
    {
        Topic = topic;
        Content = content;
    }

    /// <summary>
    /// String content is stored as it is; any other object is turned into text by Serialize.
    /// </summary>
    public TopicMessage(string topic, object content) : this(topic, content as string ?? content.Serialize())
    {
    }

    public string Topic { get; set; }
    public string Content { get; set; }
}

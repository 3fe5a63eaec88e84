/*
 * Fields shared by all events: the feed offset and the event type, both required when reading
 * JSON.
 */
using Newtonsoft.Json;

namespace Portal.Common
{
    public abstract class EventBase
    {
        [JsonProperty(Required = Required.Always)]
        public long Offset { get; set; }

        [JsonProperty(Required = Required.Always)]
        public EventType Type { get; set; }
    }
}

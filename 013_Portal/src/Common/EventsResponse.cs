/*
 * One page of an event feed: the events plus a next offset; both are required in JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.Common
{
    public class EventsResponse<TEvent>
    {
        [JsonProperty(Required = Required.Always)]
        public long NextOffset { get; set; }

        [JsonProperty(Required = Required.Always)]
        public IList<TEvent> Events { get; set; }
    }
}

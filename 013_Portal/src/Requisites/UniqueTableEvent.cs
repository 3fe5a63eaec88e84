/*
 * An event carrying only a string entity id, which Json.NET requires when deserializing.
 */
using JetBrains.Annotations;
using Portal.Common;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    public class UniqueTableEvent : EventBase
    {
        [JsonProperty(Required = Required.Always)]
        public string EntityId { get; set; }
    }
}

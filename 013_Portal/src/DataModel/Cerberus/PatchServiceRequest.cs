/*
 * Patch body for a service. This class's own Service property is left out of JSON, while
 * CheckAccessMode, the description and AuditEnabled are serialized.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    public class PatchServiceRequest : ServiceNameRequest
    {
        [JsonIgnore]
        public string Service { get; set; }

        public CheckAccessModes CheckAccessMode { get; set; }
        
        [JsonProperty("description")]
        public string Description { get; set; }

        public bool? AuditEnabled { get; set; }
    }
}

using System;
using Portal.Common;

namespace Portal.DataModel.Permissions
{
    public class PermissionsEvent : EventBase
    {
        /// <summary>
        /// Null is written out explicitly rather than the property being left out of the JSON.
        /// </summary>
        [l.Json.JsonProperty(NullValueHandling = l.Json.NullValueHandling.Include)]
        public string EditedByService { get; set; }
        
        [l.Json.JsonProperty(NullValueHandling = l.Json.NullValueHandling.Include)]
        public long? EditedAt { get; set; }
        
        [l.Json.JsonProperty(NullValueHandling = l.Json.NullValueHandling.Include)]
        public Guid? EditedByUser { get; set; }
        
        public ServiceInfo[] Items { get; set; }
    }
}

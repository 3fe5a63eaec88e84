/*
 * Event payload carrying the ServiceInfo records of a permission change, with the editing service,
 * user and time. These three editor fields are written to JSON even when null, so their keys are
 * always present.
 */
using System;
using Portal.Common;

namespace Portal.DataModel.Permissions
{
    public class PermissionsEvent : EventBase
    {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Include)]
        public string EditedByService { get; set; }
        
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Include)]
        public long? EditedAt { get; set; }
        
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Include)]
        public Guid? EditedByUser { get; set; }
        
        public ServiceInfo[] Items { get; set; }
    }
}

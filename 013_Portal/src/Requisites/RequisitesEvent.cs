/*
 * A change event for an entity's requisites. Json.NET requires EntityId, while Updates holds new
 * or changed values and Deletes holds removed keys, and either may be null.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Portal.Common;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    public class RequisitesEvent : EventBase
    {
        [JsonProperty(Required = Required.Always)]
        public Guid EntityId { get; set; }

        [CanBeNull]
        public Requisites Updates { get; set; }

        [CanBeNull]
        public IList<string> Deletes { get; set; }
    }
}

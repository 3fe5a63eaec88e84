/*
 * Requisites event keyed by a RepresentativeId that deserialized JSON must always contain.
 */
using Newtonsoft.Json;
using Portal.Requisites;

namespace Portal.DataModel.Requisites.Entities
{
    public class RepresentativesEvent : RequisitesEvent
    {
        [JsonProperty(Required = Required.Always)]
        public new RepresentativeId EntityId { get; set; }
    }
}

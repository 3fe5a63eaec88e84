/*
 * Pairs a request id with a structured address, which the nullable annotations mark as possibly
 * null.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Fias.Entitites;

#nullable enable

namespace Portal.DataModel.Fias.Entities
{
    public class StructuralBatchResponseItem
    {
        [JsonProperty("requestId")]
        public Guid RequestId { get; set; }

        [JsonProperty("address")]
        public StructuredAddress? Address { get; set; }
    }
}

/*
 * Same data as NewsResponse, but serialized under the short JSON keys accounts and last.
 */
using Newtonsoft.Json;
using System;

namespace Portal.DataModel.BillingAccounts.Responses
{
    public class NewsResponseShort
    {
        [JsonProperty(PropertyName = "accounts")]
        public Guid[] AccountIds { get; set; }

        [JsonProperty(PropertyName = "last")]
        public long LastOffset { get; set; }
    }
}

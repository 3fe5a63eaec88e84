/*
 * One page of search results: the total hit count and each found certificate as a
 * field-name-to-value map; both are required in JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.Certificates
{
    public class SearchResponse
    {
        [JsonProperty(Required = Required.Always)]
        public int TotalHits { get; set; }

        [JsonProperty(Required = Required.Always)]
        public IList<Dictionary<string, string>> Results { get; set; }
    }
}

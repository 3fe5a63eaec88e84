/*
 * Event search over a whole service; the defaults are Take 100, Skip 0 and a MinValue-to-MaxValue
 * window. Every property is JsonIgnore, so serializing it writes none of them.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SearchEventsByServiceRequest : IServiceNameRequest, IPaginationRequest
    {
        public SearchEventsByServiceRequest(string service)
        {
            Service = service;
        }

        [JsonIgnore]
        public string Service { get; }

        [JsonIgnore]
        public int Take { get; set; } = 100;

        [JsonIgnore]
        public int Skip { get; set; } = 0;

        [JsonIgnore]
        public DateTime StartDate { get; set; } = DateTime.MinValue;

        [JsonIgnore]
        public DateTime EndDate { get; set; } = DateTime.MaxValue;
    }
}

/*
 * Event search by principal, with paging and a date window. Defaults are Take 100, Skip 0, and
 * StartDate MinValue to EndDate MaxValue, a window spanning every DateTime. Principal is the only
 * property without JsonIgnore, so it alone is serialized.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SearchEventsByPrincipalRequest : IServiceNameRequest, IPaginationRequest
    {
        public SearchEventsByPrincipalRequest(string service, Portal.DataModel.Cerberus.Principal principal)
        {
            Service = service;
            Principal = principal;
        }

        [JsonIgnore]
        public string Service { get; }

        public Portal.DataModel.Cerberus.Principal Principal { get; }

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

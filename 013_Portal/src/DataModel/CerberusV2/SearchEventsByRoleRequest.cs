/*
 * Event search by role name, with the same paging and date defaults as the other event searches
 * (100, 0, MinValue to MaxValue). Role is the only property without JsonIgnore, so it is the one
 * serialized; Role and Service are fixed by the constructor.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SearchEventsByRoleRequest : IServiceNameRequest, IPaginationRequest
    {
        public SearchEventsByRoleRequest(string service, string role)
        {
            Service = service;
            Role = role;
        }

        [JsonIgnore]
        public string Service { get; }

        public string Role { get;} 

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

/*
 * Paged search request for a service by an Object prefix: Take defaults to 20, Skip to 0, and
 * HierarchyLevel stays null unless set.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SearchByPrefixRequest : IServiceNameRequest
    {
        public int Take { get; set; } = 20;

        public SearchByPrefixRequest(string service, Object prefix)
        {
            Service = service;
            Prefix = prefix;
        }

        public string Service { get; }
        public Object Prefix { get; }
        public int? HierarchyLevel { get; set; }
        public int Skip { get; set; }
    }
}

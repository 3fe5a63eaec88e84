/*
 * Principal search by a query string in a service. Service is fixed at construction, while
 * SearchQuery, PrincipalTypes and PrincipalTypeRestrictions stay settable, and the two lists are
 * null until assigned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SearchPrincipalsByQueryRequest : IServiceNameRequest
    {
        public SearchPrincipalsByQueryRequest(string service, string searchQuery)
        {
            Service = service;
            SearchQuery = searchQuery;
        }

        public string Service { get; }

        public string SearchQuery { get; set; }

        public List<Cerberus.PrincipalType> PrincipalTypes { get; set; }

        public List<Cerberus.ServicePrincipalTypeRestrictions> PrincipalTypeRestrictions { get; set; }
    }
}

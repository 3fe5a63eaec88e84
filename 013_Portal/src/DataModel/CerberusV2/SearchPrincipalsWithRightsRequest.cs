/*
 * Mutable search request: Take is 100 and Skip is 0 by default, PrincipalTypes stays null until
 * assigned, and the deleted-principal filter is off unless passed. None of its properties carries
 * JsonIgnore.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
    public class SearchPrincipalsWithRightsRequest : IServiceNameRequest, IPaginationRequest
    {
        public int Take { get; set; } = 100;

        public int Skip { get; set; } = 0;

        public SearchPrincipalsWithRightsRequest(string service, bool ignoreDeletedPrincipals = false)
        {
            Service = service;
            IgnoreDeletedPrincipals = ignoreDeletedPrincipals;
        }

        public string Service { get; }

        public List<Portal.DataModel.Cerberus.PrincipalType> PrincipalTypes { get; set; }

        public bool IgnoreDeletedPrincipals { get; set; }
    }
}

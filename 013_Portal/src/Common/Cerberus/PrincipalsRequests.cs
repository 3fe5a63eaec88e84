using System.Collections.Generic;
using Portal.DataModel.Cerberus;

namespace Portal.Common.Cerberus
{
    /// <summary>
    /// Paged search for principals of a service, optionally by role and principal type.
    /// </summary>
    public class SearchPrincipalsRequest
    {
        public string Service { get; set; }

        public string Role { get; set; }

        public PrincipalType? Type { get; set; }

        public int Skip { get; set; }

        public int Take { get; set; }
    }

    /// <summary>
    /// Paged search for principals with permissions on the given objects (sent as the body).
    /// </summary>
    public class SearchPrincipalByPermittedObjectsRequest
    {
        public string Service { get; set; }

        public List<string> Objects { get; set; }

        public List<PrincipalType> PrincipalTypes { get; set; }

        public int Skip { get; set; }

        public int Take { get; set; }
    }

    /// <summary>
    /// Paged list of a service's principals, optionally of the given types.
    /// </summary>
    public class GetPrincipalsRequest
    {
        public string Service { get; set; }

        public List<PrincipalType> Types { get; set; }

        public int Skip { get; set; }

        public int Take { get; set; }
    }
}

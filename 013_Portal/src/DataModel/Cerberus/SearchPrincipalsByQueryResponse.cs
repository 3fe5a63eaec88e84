/*
 * Search result holding the matched principals and a separate list of principal privileges.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus.Entities;

namespace Portal.DataModel.Cerberus
{
    public class SearchPrincipalsByQueryResponse
    {
        public IList<PrincipalInfo> Principals { get; set; }
        public IList<PrincipalPrivileges> PrincipalPrivileges { get; set; }
    }
}

/*
 * Bundles a principal with its direct permissions and its role assignments.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
    public class PrincipalWithRights
    {
        public PrincipalInfo Principal { get; set; }

        public List<Permission> Permissions { get; set; }

        public List<Assignment> Assignments { get; set; }
    }
}

/*
 * Pairs a principal with the list of roles assigned to it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class PrincipalAssignments
    {
        public PrincipalInfo Principal { get; set; }

        public List<Assignment> Assignments { get; set; }
    }
}

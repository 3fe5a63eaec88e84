/*
 * Two IPermittee kinds, a principal and a role name, are created only through internal
 * constructors, so only code in this assembly builds them. WholeServiceTarget is an
 * IPermissionTarget that carries no data. PrincipalAssignments maps string keys to string lists
 * and leaves its JSON shape to AssignmentsDictionaryConverter.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Portal.DataModel.Cerberus.Utilities;

namespace Portal.DataModel.Cerberus
{
    public class PrincipalPermittee : IPermittee
    {
        internal PrincipalPermittee(Principal principal)
        {
            Principal = principal;
        }
        
        public Principal Principal { get; set; }
    }

    public class RolePermittee : IPermittee
    {
        internal RolePermittee(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class WholeServiceTarget : IPermissionTarget
    {
        public WholeServiceTarget()
        {
        }
    }

    public class PrincipalAssignments
    {
        [JsonConverter(typeof(AssignmentsDictionaryConverter))]
        public IDictionary<string, List<string>> Assignments { get; set; }
    }
}

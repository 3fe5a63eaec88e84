/*
 * Holds permission data for principals and roles within a service. DetailedPermission expands each
 * allowed group into its operations, while Permission keeps only the group names.
 * PrincipalCumulativePermissions combines the direct permissions with the role permissions of each
 * assignment. The two permittee types, one holding a principal and one holding a role name, are
 * created only inside this assembly.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class AssignmentWithPermissions
    {
        public Assignment Assignment { get; set; }

        /// <summary>
        /// The permissions that come with this assignment's role, with groups expanded.
        /// </summary>
        public List<DetailedPermission> RolePermissions { get; set; }
    }

    public class DetailedPermission
    {
        public Object Object { get; set; }

        public List<string> AllowedOperations { get; set; }

        /// <summary>
        /// Group entries carry their operation lists, unlike Permission.AllowedOperationsGroups,
        /// which holds names only.
        /// </summary>
        public List<OperationsGroupOperations> AllowedOperationsGroups { get; set; }
    }

    public class Permission
    {
        public Object Object { get; set; }

        public List<string> AllowedOperations { get; set; }

        public List<string> AllowedOperationsGroups { get; set; }
    }

    public class PrincipalCumulativePermissions
    {
        public string Service { get; set; }

        public PrincipalInfo Principal { get; set; }

        public List<DetailedPermission> Permissions { get; set; }

        public List<AssignmentWithPermissions> Assignments { get; set; }
    }

    public class PrincipalPermissions
    {
        public PrincipalInfo Principal { get; set; }

        public List<Permission> Permissions { get; set; }
    }

    public class PrincipalPermittee : IPermittee
    {
        internal PrincipalPermittee(Cerberus.Principal principal) { Principal = principal; }

        public Cerberus.Principal Principal { get; set; }
    }

    public class RolePermissions
    {
        public string Role { get; set; }

        public List<Permission> Permissions { get; set; }
    }

    public class RolePermittee : IPermittee
    {
        internal RolePermittee(string name) { Name = name; }

        public string Name { get; }
    }
}

/*
 * Internal pairing of a role name with PermissionsV1_5 permissions.
 */
namespace Portal.DataModel.Cerberus.Entities
{
    internal class GivenRolePermissionsV1_5
    {
        public string RoleName { get; set; }
        public PermissionsV1_5 Permissions { get; set; }
    }
}

/*
 * Pairs a role name with the permissions that role holds.
 */
namespace Portal.DataModel.Cerberus.Entities
{
    public class GivenRolePermissions
    {
        public string RoleName { get; set; }
        public Permissions Permissions { get; set; }
    }
}

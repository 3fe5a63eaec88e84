/*
 * Response pairing each role name with its permissions. The internal V1_5 variant holds the same
 * pairs with PermissionsV1_5 values.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus.Entities;

namespace Portal.DataModel.Cerberus
{
    public class BatchRolePermissionsResponse
    {
        public List<GivenRolePermissions> RolePermissions { get; set; }
    }
    
    internal class BatchRolePermissionsResponseV1_5
    {
        public List<GivenRolePermissionsV1_5> RolePermissions { get; set; }
    }
}

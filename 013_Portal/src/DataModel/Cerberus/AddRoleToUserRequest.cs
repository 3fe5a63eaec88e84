/*
 * Request body naming a user id, a service and a role to grant.
 */
using System;

namespace Portal.DataModel.Cerberus
{
    public class AddRoleToUserRequest
    {
        public Guid UserId { get; set; }
        public string Service { get; set; }
        public string Role { get; set; }
    }
}

/*
 * Request body naming a user id, a service and a role to remove.
 */
using System;

namespace Portal.DataModel.Cerberus
{
    public class DeleteRoleFromUserRequest
    {
        public Guid UserId { get; set; }
        public string Service { get; set; }
        public string Role { get; set; }
    }
}

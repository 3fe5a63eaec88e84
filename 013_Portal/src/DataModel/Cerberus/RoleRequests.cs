/*
 * Role request types rest on two bases: RoleNameRequest names a role within a service, and
 * RoleRequest carries a whole BaseRole. Both bases have internal constructors, so only this
 * assembly can create them directly, while the public subclasses expose them to other code.
 */
using System;

namespace Portal.DataModel.Cerberus
{
	public class AddRoleRequest : RoleRequest
    {
        public AddRoleRequest(BaseRole role) : base (role)
        {
        }
    }

    public class DeleteRoleRequest : RoleNameRequest
    {
    }

    public class GetRoleRequest : RoleNameRequest
    {
    }

    public class GetServiceRolesRequest : ServiceNameRequest
    {
        public GetServiceRolesRequest(string service)
        {
            // Rejects null and "" with an ArgumentException; a whitespace-only name such as " "
            // passes.
            if(string.IsNullOrEmpty(service)) throw new ArgumentException("Имя сервиса не может быть пустым", nameof(service));
            Service = service;
        }
    }

    public class PatchRoleRequest : RoleRequest
    {
        public PatchRoleRequest(BaseRole role) : base(role)
        {
        }
    }

    public class RoleNameRequest : ServiceNameRequest
    {
        internal RoleNameRequest()
        {
        }

        public string Role { get; set; }
    }

    public class RoleRequest
    {
        internal RoleRequest()
        {
        }

        internal RoleRequest(BaseRole role)
        {
            Role = role;
        }

        public BaseRole Role { get; set; }
    }
}

/*
 * Request carrying a PermissionUpdate for a recipient, either a role or a principal, on one Object
 * in a service. The two Create overloads wrap the role in RolePermittee or the principal in
 * PrincipalPermittee and return a SetPermissionsRequestBuilder, which fills in the update.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SetPermissionsRequest : IServiceNameRequest
    {
        internal SetPermissionsRequest(string service, IPermittee recipient, PermissionUpdate update)
        {
            Service = service;
            Recipient = recipient;
            Update = update;
        }

        public string Service { get; }

        public IPermittee Recipient { get; }

        public PermissionUpdate Update { get; }

        public static SetPermissionsRequestBuilder Create(string service, string role, Object @object)
            => new SetPermissionsRequestBuilder(service, new RolePermittee(role), @object);

        public static SetPermissionsRequestBuilder Create(string service, Cerberus.Principal principal, Object @object)
            => new SetPermissionsRequestBuilder(service, new PrincipalPermittee(principal), @object);
    }
}

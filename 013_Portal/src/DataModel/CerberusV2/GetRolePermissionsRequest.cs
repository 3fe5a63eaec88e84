/*
 * Request carrying a service name and one role name, both read-only after the public constructor
 * sets them.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class GetRolePermissionsRequest : IServiceNameRequest
    {
        public GetRolePermissionsRequest(string service, string role)
        {
            Service = service;
            Role = role;
        }

        public string Service { get; }
        public string Role { get; }
    }
}

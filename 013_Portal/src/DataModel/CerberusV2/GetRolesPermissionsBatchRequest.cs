/*
 * Batch request over role names for a service; roles are copied into a new list, null yields an
 * empty one, and JsonIgnore keeps Service out of the serialized JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class GetRolesPermissionsBatchRequest : IServiceNameRequest
    {
        public GetRolesPermissionsBatchRequest(string service, IEnumerable<string> roles)
        {
            Service = service;
            Roles = roles == null
                ? new List<string>()
                : new List<string>(roles);
        }

        [JsonIgnore]
        public string Service { get; }

        public IList<string> Roles { get; }
    }
}

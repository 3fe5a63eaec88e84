/*
 * Batch request for a service over several principals; the principals are copied into a new list,
 * and a null argument becomes an empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class GetPrincipalsPermissionsBatchRequest : IServiceNameRequest
    {
        public GetPrincipalsPermissionsBatchRequest(string service, IEnumerable<Cerberus.Principal> principals)
        {
            Service = service;
            Principals = principals == null
                ? new List<Cerberus.Principal>()
                : new List<Cerberus.Principal>(principals);
        }

        /// <summary>
        /// JsonIgnore keeps Service out of serialized JSON, so only Principals is written.
        /// </summary>
        [JsonIgnore]
        public string Service { get; }

        public IList<Cerberus.Principal> Principals { get; }
    }
}

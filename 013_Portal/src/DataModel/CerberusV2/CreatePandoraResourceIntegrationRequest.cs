/*
 * Obsolete-marked request data for a service and a CerberusObjectId target, holding owner ids,
 * owner Pandora role ids, and allowed operations and operation groups as lists. The internal
 * constructor is marked for Newtonsoft.Json, so callers build it through Create, which returns a
 * builder seeded with the service and target. The lists are kept as passed, without copying.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
    public class CreatePandoraResourceIntegrationRequest : IServiceNameRequest
    {
        [JsonConstructor]
        internal CreatePandoraResourceIntegrationRequest(
            string service,
            CerberusObjectId cerberusTarget,
            List<Guid> ownersIds,
            List<Guid> ownersPandoraRoleIds,
            List<string> allowedOperations,
            List<string> allowedOperationsGroups)
        {
            Service = service;
            OwnersIds = ownersIds;
            OwnersPandoraRoleIds = ownersPandoraRoleIds;
            AllowedOperations = allowedOperations;
            AllowedOperationsGroups = allowedOperationsGroups;
            CerberusTarget = cerberusTarget;
        }

        public string Service { get; }
        public List<Guid> OwnersIds { get; }
        public List<Guid> OwnersPandoraRoleIds { get; }
        public List<string> AllowedOperations { get; }
        public List<string> AllowedOperationsGroups { get; }
        public CerberusObjectId CerberusTarget { get; }

        /// <summary>
        /// Service and target are fixed here; everything else is added on the returned builder.
        /// </summary>
        public static CreatePandoraResourceIntegrationRequestBuilder Create(string service, CerberusObjectId cerberusTarget)
            => new CreatePandoraResourceIntegrationRequestBuilder(service, cerberusTarget);
    }
}

/*
 * Accumulating builder for CreatePandoraResourceIntegrationRequest: service and target are set
 * once, and four hash sets gather owner ids, owner role ids, operations and operation groups
 * across any number of chained calls. Every method unions into its set instead of replacing it, so
 * repeated calls add up and duplicates collapse. Build turns each set into a new list in the set's
 * enumeration order, which is not guaranteed to match insertion order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
    public class CreatePandoraResourceIntegrationRequestBuilder
    {
        private readonly string service;
        private readonly CerberusObjectId cerberusObjectId;

        private readonly HashSet<string> allowedOperations;
        private readonly HashSet<string> allowedOperationsGroups;
        private readonly HashSet<Guid> ownersIds;
        private readonly HashSet<Guid> ownersPandoraRoleIds;

        internal CreatePandoraResourceIntegrationRequestBuilder(string service, CerberusObjectId cerberusObjectId)
        {
            this.service = service;
            this.cerberusObjectId = cerberusObjectId;

            ownersIds = new HashSet<Guid>();
            ownersPandoraRoleIds = new HashSet<Guid>();

            allowedOperations = new HashSet<string>();
            allowedOperationsGroups = new HashSet<string>();
        }

        /// <summary>
        /// A null array, as in AddOwners(null), is skipped, and a call with no arguments passes an
        /// empty array and changes nothing. Example: AddOwners(a, b) then AddOwners(b, c) leaves
        /// {a, b, c}.
        /// </summary>
        public CreatePandoraResourceIntegrationRequestBuilder AddOwners(params Guid[] ownersIds)
        {
            if (ownersIds != null)
                this.ownersIds.UnionWith(ownersIds);
            return this;
        }

        public CreatePandoraResourceIntegrationRequestBuilder AddOwnerPandoraRolesIds(params Guid[] ownersPandoraRoleIds)
        {
            if (ownersPandoraRoleIds != null)
                this.ownersPandoraRoleIds.UnionWith(ownersPandoraRoleIds);
            return this;
        }

        public CreatePandoraResourceIntegrationRequestBuilder AllowOperationsGroups(params string[] operationGroups)
        {
            if (operationGroups != null)
                allowedOperationsGroups.UnionWith(operationGroups);
            return this;
        }

        public CreatePandoraResourceIntegrationRequestBuilder AllowOperations(params string[] operations)
        {
            if (operations != null)
                allowedOperations.UnionWith(operations);
            return this;
        }

        /// <summary>
        /// Each call returns a new request with fresh lists, so one builder can produce several
        /// independent requests.
        /// </summary>
        public CreatePandoraResourceIntegrationRequest Build()
        {
            return new CreatePandoraResourceIntegrationRequest(
                service,
                cerberusObjectId,
                ownersIds.ToList(),
                ownersPandoraRoleIds.ToList(),
                allowedOperations.ToList(),
                allowedOperationsGroups.ToList()
            );
        }
    }
}

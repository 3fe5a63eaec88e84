/*
 * Obsolete-marked builder that gathers allowed and denied operations and operation groups for one
 * Pandora resource id in four hash sets, then wraps them in a PandoraPermissionsUpdate inside a
 * SetPandoraResourceOperationsRequest. Each method unions its arguments into one set and returns
 * this builder, so repeated calls add up and a duplicate name appears once. Nothing keeps a name
 * out of both the allowed and the denied set; both are passed on as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
    public class SetPandoraResourceOperationsRequestBuilder
    {
        private readonly string service;
        private readonly PandoraResourceId id;

        private readonly HashSet<string> allowedOperations;
        private readonly HashSet<string> deniedOperations;
        private readonly HashSet<string> allowedOperationsGroups;
        private readonly HashSet<string> deniedOperationsGroups;

        internal SetPandoraResourceOperationsRequestBuilder(string service, PandoraResourceId id)
        {
            this.service = service;
            this.id = id;

            allowedOperations = new HashSet<string>();
            deniedOperations = new HashSet<string>();

            allowedOperationsGroups = new HashSet<string>();
            deniedOperationsGroups = new HashSet<string>();
        }

        public SetPandoraResourceOperationsRequestBuilder AllowOperations(params string[] operations)
        {
            if (operations != null)
                allowedOperations.UnionWith(operations);
            return this;
        }

        /// <summary>
        /// A null array, as in DenyOperations(null), is ignored; DenyOperations("a", "a") adds "a"
        /// once.
        /// </summary>
        public SetPandoraResourceOperationsRequestBuilder DenyOperations(params string[] operations)
        {
            if (operations != null)
                deniedOperations.UnionWith(operations);
            return this;
        }

        public SetPandoraResourceOperationsRequestBuilder AllowOperationsGroups(params string[] operationsGroups)
        {
            if (operationsGroups != null)
                allowedOperationsGroups.UnionWith(operationsGroups);
            return this;
        }

        public SetPandoraResourceOperationsRequestBuilder DenyOperationsGroups(params string[] operationsGroups)
        {
            if (operationsGroups != null)
                deniedOperationsGroups.UnionWith(operationsGroups);
            return this;
        }

        /// <summary>
        /// Arguments follow PandoraPermissionsUpdate's order: allowed, denied, allowed groups,
        /// denied groups. Each list is a new snapshot of its set.
        /// </summary>
        public SetPandoraResourceOperationsRequest Build() => new SetPandoraResourceOperationsRequest(
            service,
            id,
            new PandoraPermissionsUpdate(
                allowedOperations.ToList(),
                deniedOperations.ToList(),
                allowedOperationsGroups.ToList(),
                deniedOperationsGroups.ToList()
            )
        );
    }
}

/*
 * Builds a request that sets which operations and operation groups are allowed or denied on one
 * Pandora resource. The service and resource id are fixed by the internal constructor, and four
 * independent sets collect values through chained calls. Build snapshots the sets into a
 * PandoraPermissionsOperationsUpdate and wraps it with the service and id.
 */
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SetOperations
{
    public class SetPandoraResourceOperationsRequestBuilder
    {
        private readonly string service;
        private readonly Entities.Integrations.PandoraResource.PandoraResourceId id;

        /// <summary>
        /// Each category has its own set, so duplicates collapse within a category; e.g.
        /// AllowOperations("read", "read") yields one "read". Nothing reconciles categories, so the
        /// same name can sit in both the allowed and the denied set.
        /// </summary>
        private readonly HashSet<string> allowedOperations;
        private readonly HashSet<string> deniedOperations;
        private readonly HashSet<string> allowedOperationsGroups;
        private readonly HashSet<string> deniedOperationsGroups;

        internal SetPandoraResourceOperationsRequestBuilder(string service, Entities.Integrations.PandoraResource.PandoraResourceId id)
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
            // A null argument is skipped, and the other Allow and Deny methods follow the same
            // rule.
            if (operations != null)
                allowedOperations.UnionWith(operations);
            return this;
        }

        public SetPandoraResourceOperationsRequestBuilder AllowOperations(IEnumerable<string> operations)
        {
            if (operations != null)
                allowedOperations.UnionWith(operations);
            return this;
        }

        public SetPandoraResourceOperationsRequestBuilder DenyOperations(params string[] operations)
        {
            if (operations != null)
                deniedOperations.UnionWith(operations);
            return this;
        }

        public SetPandoraResourceOperationsRequestBuilder DenyOperations(IEnumerable<string> operations)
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

        public SetPandoraResourceOperationsRequestBuilder AllowOperationsGroups(IEnumerable<string> operationsGroups)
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

        public SetPandoraResourceOperationsRequestBuilder DenyOperationsGroups(IEnumerable<string> operationsGroups)
        {
            if (operationsGroups != null)
                deniedOperationsGroups.UnionWith(operationsGroups);
            return this;
        }

        public SetPandoraResourceOperationsRequest Build()
        {
            // ToList copies each set, so Build may be called again after more additions without
            // changing earlier requests. Arguments follow the update constructor's order: allowed,
            // denied, allowed groups, denied groups. Swapping two of them would silently send
            // values to the wrong category.
            var update = new Entities.Integrations.Updates.PandoraPermissionsOperationsUpdate(allowedOperations.ToList(), deniedOperations.ToList(), allowedOperationsGroups.ToList(), deniedOperationsGroups.ToList());
            return new SetPandoraResourceOperationsRequest(service, id, update);
        }
    }
}

/*
 * Builder for SetPermissionsRequest that gathers allowed and denied operations and operation
 * groups into four hash sets, plus a metadata dictionary, for one permittee and Object fixed at
 * construction. Apart from AddMetadata, each method comes as a single-string and a collection
 * overload that add to the existing set and return this builder, so calls accumulate and
 * duplicates collapse. Build snapshots the sets into lists inside a PermissionUpdate, whose
 * constructor copies them again.
 */
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.CerberusV2
{
    public class SetPermissionsRequestBuilder
    {
        private readonly string service;

        private readonly Object @object;
        private readonly IPermittee permittee;

        private readonly HashSet<string> allowedOperations;
        private readonly HashSet<string> allowedOperationsGroups;
        private readonly HashSet<string> deniedOperations;
        private readonly HashSet<string> deniedOperationsGroups;
        private readonly Dictionary<string,string> metadata;

        internal SetPermissionsRequestBuilder(string service, IPermittee permittee, Object @object)
        {
            this.service = service;
            this.permittee = permittee;
            this.@object = @object;

            allowedOperations = new HashSet<string>();
            allowedOperationsGroups = new HashSet<string>();
            deniedOperations = new HashSet<string>();
            deniedOperationsGroups = new HashSet<string>();

            metadata = new Dictionary<string, string>();
        }

        public SetPermissionsRequestBuilder AllowOperations(string operation)
        {
            // The single-value overloads drop null and empty strings, so AllowOperations("")
            // changes nothing.
            if (!string.IsNullOrEmpty(operation))
                allowedOperations.Add(operation);
            return this;
        }

        public SetPermissionsRequestBuilder AllowOperations(IEnumerable<string> operations)
        {
            // The collection overloads skip only a null collection; null or empty items inside it
            // are added as they are.
            if (operations != null)
                allowedOperations.UnionWith(operations);
            return this;
        }

        public SetPermissionsRequestBuilder DenyOperations(string operation)
        {
            if (!string.IsNullOrEmpty(operation))
                deniedOperations.Add(operation);
            return this;
        }

        public SetPermissionsRequestBuilder DenyOperations(IEnumerable<string> operations)
        {
            if (operations != null)
                deniedOperations.UnionWith(operations);
            return this;
        }

        public SetPermissionsRequestBuilder AllowOperationsGroups(string operationsGroup)
        {
            if (!string.IsNullOrEmpty(operationsGroup))
                allowedOperationsGroups.Add(operationsGroup);
            return this;
        }

        public SetPermissionsRequestBuilder AllowOperationsGroups(IEnumerable<string> operationsGroups)
        {
            if (operationsGroups != null)
                allowedOperationsGroups.UnionWith(operationsGroups);
            return this;
        }

        public SetPermissionsRequestBuilder DenyOperationsGroups(string operationsGroup)
        {
            if (!string.IsNullOrEmpty(operationsGroup))
                deniedOperationsGroups.Add(operationsGroup);
            return this;
        }

        public SetPermissionsRequestBuilder DenyOperationsGroups(IEnumerable<string> operationsGroups)
        {
            if (operationsGroups != null)
                deniedOperationsGroups.UnionWith(operationsGroups);
            return this;
        }

        public SetPermissionsRequestBuilder AddMetadata(string key, string value)
        {
            // Keys and values that are null, empty or whitespace are skipped, and the first value
            // for a key wins: AddMetadata("k", "a") then AddMetadata("k", "b") leaves k = a. The
            // ContainsKey check keeps Dictionary.Add from throwing on a duplicate key.
            if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value) && !metadata.ContainsKey(key))
                metadata.Add(key, value);
            return this;
        }

        /// <summary>
        /// The metadata dictionary itself, not a copy, goes into the update, so AddMetadata after
        /// Build also changes requests already built.
        /// </summary>
        public SetPermissionsRequest Build() => new SetPermissionsRequest(
            service,
            permittee,
            new PermissionUpdate(
                @object,
                allowedOperations.ToList(),
                allowedOperationsGroups.ToList(),
                deniedOperations.ToList(),
                deniedOperationsGroups.ToList(),
                metadata
            )
        );
    }
}

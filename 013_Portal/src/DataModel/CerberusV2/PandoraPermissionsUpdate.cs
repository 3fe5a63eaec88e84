/*
 * Obsolete-marked holder of four operation lists: allowed and denied operations and allowed and
 * denied operation groups. SetPandoraResourceOperationsRequestBuilder creates it, and its internal
 * constructor is marked for Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
    public class PandoraPermissionsUpdate
    {
        /// <summary>
        /// Parameter order is allowed, denied, allowed groups, denied groups, which differs from
        /// PermissionUpdate; positional callers must follow it. Lists are stored without copying or
        /// null checks.
        /// </summary>
        [JsonConstructor]
        internal PandoraPermissionsUpdate(
            List<string> allowedOperations,
            List<string> deniedOperations,
            List<string> allowedOperationsGroups,
            List<string> deniedOperationsGroups)
        {
            AllowedOperations = allowedOperations;
            DeniedOperations = deniedOperations;
            DeniedOperationsGroups = deniedOperationsGroups;
            AllowedOperationsGroups = allowedOperationsGroups;
        }

        public IReadOnlyList<string> AllowedOperations { get; }
        public IReadOnlyList<string> DeniedOperations { get; }
        public IReadOnlyList<string> AllowedOperationsGroups { get; }
        public IReadOnlyList<string> DeniedOperationsGroups { get; }
    }
}

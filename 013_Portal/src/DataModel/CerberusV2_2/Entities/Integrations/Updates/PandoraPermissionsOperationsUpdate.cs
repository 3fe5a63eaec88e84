/*
 * Carries a change to a Pandora resource's operation permissions as four string lists: the
 * operations and operation groups to allow and to deny.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.Updates
{
    public class PandoraPermissionsOperationsUpdate
    {
        [JsonConstructor]
        internal PandoraPermissionsOperationsUpdate(List<string> allowedOperations, List<string> deniedOperations, List<string> allowedOperationsGroups, List<string> deniedOperationsGroups)
        {
            // Lists are stored as given, null included; unlike CerberusTargetObject, no empty-list
            // default is applied.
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

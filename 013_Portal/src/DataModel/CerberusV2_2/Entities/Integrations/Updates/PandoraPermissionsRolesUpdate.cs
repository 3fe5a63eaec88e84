/*
 * Carries a change to role permissions as lists of roles to allow and to deny, stored as given
 * with null included.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.Updates
{
    public class PandoraPermissionsRolesUpdate
    {
        [JsonConstructor]
        internal PandoraPermissionsRolesUpdate(List<string> allowedRoles, List<string> deniedRoles)
        {
            AllowedRoles = allowedRoles;
            DeniedRoles = deniedRoles;
        }

        public IReadOnlyList<string> AllowedRoles { get; }

        public IReadOnlyList<string> DeniedRoles { get; }
    }
}

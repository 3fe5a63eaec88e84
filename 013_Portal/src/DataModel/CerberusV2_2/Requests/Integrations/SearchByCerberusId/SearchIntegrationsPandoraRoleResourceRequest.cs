/*
 * Searches Pandora resource integrations whose Cerberus target is a single role. It reports
 * CerberusTargetType.Role and carries the role name as given.
 */
using Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByCerberusId
{
    public class SearchIntegrationsPandoraRoleResourceRequest : SearchIntegrationsPandoraResourceByCerberusIdRequest
    {
        internal SearchIntegrationsPandoraRoleResourceRequest(string service, string role) : base(service)
        {
            Role = role;
        }

        public string Role { get; }

        public override CerberusTargetType CerberusTargetType => CerberusTargetType.Role;
    }
}

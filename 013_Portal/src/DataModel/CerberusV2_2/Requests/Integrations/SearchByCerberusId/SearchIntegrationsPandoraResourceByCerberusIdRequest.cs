/*
 * Fixes the external target type to PandoraResource for both Pandora searches, leaving each
 * subclass to state its Cerberus target type.
 */
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByCerberusId
{
    public abstract class SearchIntegrationsPandoraResourceByCerberusIdRequest : SearchIntegrationsByCerberusIdRequest
    {
        protected SearchIntegrationsPandoraResourceByCerberusIdRequest(string service) : base(service) { }

        public override ExternalTargetType ExternalTargetType => ExternalTargetType.PandoraResource;
    }
}

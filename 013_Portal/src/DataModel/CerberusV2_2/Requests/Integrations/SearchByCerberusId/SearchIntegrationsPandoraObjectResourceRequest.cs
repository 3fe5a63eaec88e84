/*
 * Searches Pandora resource integrations whose Cerberus target is the given object. It reports
 * CerberusTargetType.Object alongside the inherited PandoraResource external type.
 */
using Portal.DataModel.CerberusV2;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget;
using CerberusTargetType = Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget.CerberusTargetType;
using Object = Portal.DataModel.CerberusV2.Object;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByCerberusId
{
    public class SearchIntegrationsPandoraObjectResourceRequest : SearchIntegrationsPandoraResourceByCerberusIdRequest
    {
        internal SearchIntegrationsPandoraObjectResourceRequest(string service, Object objectName) : base(service)
        {
            ObjectName = objectName;
        }

        public Object ObjectName { get; }

        public override CerberusTargetType CerberusTargetType => CerberusTargetType.Object;
    }
}

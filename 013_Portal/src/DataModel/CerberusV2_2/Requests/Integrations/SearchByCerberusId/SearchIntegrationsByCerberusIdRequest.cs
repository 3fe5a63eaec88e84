/*
 * Forms the base of requests that look up integrations by their Cerberus side. The hierarchy
 * splits responsibilities: this class holds the service,
 * SearchIntegrationsPandoraResourceByCerberusIdRequest fixes the external type to PandoraResource,
 * and the leaf classes fix the Cerberus type and carry the role or object. The leaf constructors
 * are internal, so the static factories here are the way to create them.
 */
using Portal.DataModel.CerberusV2;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;
using CerberusTargetType = Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget.CerberusTargetType;
using ExternalTargetType = Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget.ExternalTargetType;
using Object = Portal.DataModel.CerberusV2.Object;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByCerberusId
{
    public abstract class SearchIntegrationsByCerberusIdRequest : IServiceNameRequest, IExternalTargetRequest
    {
        protected SearchIntegrationsByCerberusIdRequest(string service)
        {
            Service = service;
        }

        public abstract CerberusTargetType CerberusTargetType { get; }

        public abstract ExternalTargetType ExternalTargetType { get; }

        public string Service { get; }

        public static SearchIntegrationsPandoraRoleResourceRequest CreateForPandoraRoleResource(string service, string role)
        {
            return new SearchIntegrationsPandoraRoleResourceRequest(service, role);
        }

        public static SearchIntegrationsPandoraObjectResourceRequest CreateForPandoraObjectResource(string service, Object @object)
        {
            return new SearchIntegrationsPandoraObjectResourceRequest(service, @object);
        }
    }
}

using Portal.DataModel.CerberusV2;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource;

using System;
using IExternalTargetId = Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget.IExternalTargetId;
using PandoraResourceId = Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource.PandoraResourceId;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations
{
    /// <summary>
    /// Request to remove the integration with one external target. The constructor is internal, so
    /// outside callers must use the CreateForPandoraResource factories.
    /// </summary>
    public class DeleteIntegrationRequest : IServiceNameRequest
    {
        /// <summary>
        /// service and externalTarget are stored as given, with no null checks.
        /// </summary>
        internal DeleteIntegrationRequest(string service, IExternalTargetId externalTarget)
        {
            Service = service;
            ExternalTarget = externalTarget;
        }

        public IExternalTargetId ExternalTarget { get; }

        public string Service { get; }

        /// <summary>
        /// Возвращает новый пустой запрос <see cref="DeleteIntegrationRequest"/> с прикреплённым externalTarget, указанным в качестве параметра
        /// </summary>
        /// <param name="service">Название сервиса</param>
        /// <param name="pandoraId">Объект интеграции с Pandora</param>
        public static DeleteIntegrationRequest CreateForPandoraResource(string service, Guid pandoraId)
        {
            var externalTarget = new PandoraResourceId(pandoraId);
            return new DeleteIntegrationRequest(service, externalTarget);
        }

        /// <summary>
        /// Возвращает новый пустой запрос <see cref="DeleteIntegrationRequest"/> с прикреплённым externalTarget, указанным в качестве параметра
        /// </summary>
        /// <param name="service">Название сервиса</param>
        /// <param name="pandoraId">Объект интеграции с Pandora</param>
        public static DeleteIntegrationRequest CreateForPandoraResource(string service, PandoraResourceId pandoraId)
        {
            return new DeleteIntegrationRequest(service, pandoraId);
        }
    }
}

/*
 * Immutable request that pairs a service name and a Pandora resource id with a
 * PandoraPermissionsOperationsUpdate. The constructor is internal, so code outside the assembly
 * gets an instance only through the builder that Create returns for the given service and id.
 */
using Portal.DataModel.CerberusV2;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.Updates;
using PandoraResourceId = Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource.PandoraResourceId;


namespace Portal.DataModel.CerberusV2_2.Requests.Integrations.SetOperations
{
    public class SetPandoraResourceOperationsRequest : IServiceNameRequest
    {
        /// <summary>
        /// Stores the three arguments as given, without null checks, and the read-only getters
        /// below just expose them.
        /// </summary>
        internal SetPandoraResourceOperationsRequest(string service, PandoraResourceId id, PandoraPermissionsOperationsUpdate update)
        {
            Service = service;
            Id = id;
            Update = update;
        }

        public PandoraResourceId Id { get; }

        public string Service { get; }

        public PandoraPermissionsOperationsUpdate Update { get; }

        /// <summary>
        /// Возвращает новый пустой <see cref="SetPandoraResourceOperationsRequestBuilder"/> запрос
        /// </summary>
        /// <param name="service">Название сервиса</param>
        /// <param name="id">Объект интеграции с pandora</param>
        public static SetPandoraResourceOperationsRequestBuilder Create(string service, PandoraResourceId id) => new SetPandoraResourceOperationsRequestBuilder(service, id);
    }
}

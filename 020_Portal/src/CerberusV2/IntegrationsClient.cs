/*
 * Manages Cerberus integrations for Pandora resources: searching them, creating one, setting its
 * roles and operations, and deleting it. It holds two request factories over the same auth
 * provider. The V2_2 factory serves the current methods, and the legacy factory serves only the
 * obsolete methods in the Legacy region. A single sender bound to the Cerberus response handler is
 * shared by both. Searches go out with Forking2 and every change with Sequential1. Create is the
 * one method that passes a result factory and mapper, so it yields a dedicated result type rather
 * than an OperationResult.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Cerberus.V2_2;
using Portal.ClientEx.Cerberus.Mappers.V2_2;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Vostok.Logging.Abstractions;
using CreatePandoraResourceIntegrationRequest = Portal.DataModel.CerberusV2_2.Requests.Integrations.Create.CreatePandoraResourceIntegrationRequest;
using SearchIntegrationsByCerberusIdRequest = Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByCerberusId.SearchIntegrationsByCerberusIdRequest;
using SearchIntegrationsByTypesRequest = Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByTypes.SearchIntegrationsByTypesRequest;
using SetPandoraResourceRolesRequest = Portal.DataModel.CerberusV2_2.Requests.Integrations.SetRoles.SetPandoraResourceRolesRequest;
using SetPandoraResourceOperationsRequest = Portal.DataModel.CerberusV2_2.Requests.Integrations.SetOperations.SetPandoraResourceOperationsRequest;
using DeleteIntegrationRequest = Portal.DataModel.CerberusV2_2.Requests.Integrations.DeleteIntegrationRequest;
using GetIntegrationsResponse = Portal.DataModel.CerberusV2_2.Responses.Integrations.GetIntegrationsResponse;

namespace Portal.CerberusV2
{
    public class IntegrationsClient : IIntegrationsClient
    {
        private readonly IClusterClientRequestSender sender;
        private readonly ILog log;

        /// <summary>
        /// Builds requests only for the obsolete members in the Legacy region, from the CerberusV2
        /// request model.
        /// </summary>
        private readonly IntegrationsRequestsFactory factoryLegacy;
        /// <summary>
        /// Builds requests for every non-obsolete member, from the V2_2 request model.
        /// </summary>
        private readonly IntegrationsRequestsFactory_V2_2 factory;

        internal IntegrationsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;

            factoryLegacy = new IntegrationsRequestsFactory(settings.AuthProvider);
            factory = new IntegrationsRequestsFactory_V2_2(settings.AuthProvider);

            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), 
                settings.DefaultTimeout,
                log, 
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Returns the V2_2 GetIntegrationsResponse; the legacy SearchAsync returns the CerberusV2
        /// type of the same name, so the two results are not interchangeable.
        /// </summary>
        public Task<OperationResult<GetIntegrationsResponse>> SearchByCerberusIdAsync(
            SearchIntegrationsByCerberusIdRequest byCerberusIdRequest, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<GetIntegrationsResponse>(factory.SearchByCerberusId(byCerberusIdRequest, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult<GetIntegrationsResponse>> SearchByTypesAsync(
            SearchIntegrationsByTypesRequest byCerberusIdRequest, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<GetIntegrationsResponse>(factory.SearchByTypes(byCerberusIdRequest, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// The V2_2 result type, factory and mapper are named in full so they are not confused with
        /// the same-named types used by the legacy CreateAsync.
        /// </summary>
        public Task<Portal.ClientEx.Cerberus.V2_2.CreatePandoraResourceResult> CreateAsync(
            CreatePandoraResourceIntegrationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.Create(request, sessionId), RequestStrategy.Sequential1, Portal.ClientEx.Cerberus.V2_2.CreatePandoraResourceResultFactory.Instance, Portal.ClientEx.Cerberus.Mappers.V2_2.CreatePandoraResourceResultMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Like every change in this class, it is sent with Sequential1; this SendAsync overload
        /// yields an OperationResult without payload.
        /// </summary>
        public Task<OperationResult> SetRolesAsync(
            SetPandoraResourceRolesRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.SetRoles(request, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        public Task<OperationResult> SetOperationsAsync(
            SetPandoraResourceOperationsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.SetOperations(request, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// The delete is built by the V2_2 factory and sent with Sequential1, returning an untyped
        /// OperationResult.
        /// </summary>
        public Task<OperationResult> DeleteAsync(
            DeleteIntegrationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.Delete(request, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        #region Legacy
        /// <summary>
        /// Builds the request with factoryLegacy and returns the CerberusV2 response type; the
        /// attribute points callers to SearchByCerberusIdAsync.
        /// </summary>
        [Obsolete("Используйте SearchByCerberusIdAsync")]
        public Task<OperationResult<Portal.DataModel.CerberusV2.GetIntegrationsResponse>> SearchAsync(
            SearchIntegrationsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<Portal.DataModel.CerberusV2.GetIntegrationsResponse>(factoryLegacy.Search(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// Overload resolution by parameter type picks this version when a CerberusV2 request is
        /// passed; it builds with factoryLegacy and maps with the result factory and mapper
        /// resolved from the imports.
        /// </summary>
        [Obsolete("Используйте перегрузку CreateAsync с CreatePandoraResourceIntegrationRequest из модуля Portal.DataModel.CerberusV2_2")]
        public Task<CreatePandoraResourceResult> CreateAsync(
            Portal.DataModel.CerberusV2.CreatePandoraResourceIntegrationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factoryLegacy.Create(request, sessionId), RequestStrategy.Sequential1, CreatePandoraResourceResultFactory.Instance, CreatePandoraResourceResultMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Same as the V2_2 overload, except that the request is built by factoryLegacy from the
        /// CerberusV2 model.
        /// </summary>
        [Obsolete("Используйте перегрузку SetOperationsAsync с SetPandoraResourceOperationsRequest из модуля Portal.DataModel.CerberusV2_2")]
        public Task<OperationResult> SetOperationsAsync(
            Portal.DataModel.CerberusV2.SetPandoraResourceOperationsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factoryLegacy.SetOperations(request, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Same as the V2_2 DeleteAsync, except that the request is built by factoryLegacy; callers
        /// passing a CerberusV2 request land here.
        /// </summary>
        [Obsolete("Используйте перегрузку DeleteAsync с DeleteIntegrationRequest из модуля Portal.DataModel.CerberusV2_2")]
        public Task<OperationResult> DeleteAsync(
            Portal.DataModel.CerberusV2.DeleteIntegrationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factoryLegacy.Delete(request, sessionId), RequestStrategy.Sequential1, log, timeout);
        }
        #endregion
    }
}

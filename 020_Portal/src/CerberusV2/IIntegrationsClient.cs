namespace Portal.CerberusV2
{
    using System;
    using System.Threading.Tasks;
    using Portal.Common;
    using Portal.DataModel.CerberusV2_2.Responses.Integrations;
    using Portal.DataModel.CerberusV2_2.Requests.Integrations.Create;
    using Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByCerberusId;
    using Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByTypes;
    using Portal.DataModel.CerberusV2_2.Requests.Integrations.SetRoles;
    using Portal.DataModel.CerberusV2_2.Requests.Integrations.SetOperations;
    using Portal.DataModel.CerberusV2_2.Requests.Integrations;

    /// <summary>
    /// An interface presents abilities to work with Pandora Integrations
    /// </summary>
    public interface IIntegrationsClient
    {
        /// <summary>
        /// Searches PandoraResourceIntegrations by CerberusId
        /// </summary>
        /// <param name="byCerberusIdRequest">Search parameters</param>
        Task<OperationResult<GetIntegrationsResponse>> SearchByCerberusIdAsync(SearchIntegrationsByCerberusIdRequest byCerberusIdRequest, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Searches PandoraResourceIntegrations by Types
        /// </summary>
        /// <param name="byCerberusIdRequest">Search parameters</param>
        Task<OperationResult<GetIntegrationsResponse>> SearchByTypesAsync(SearchIntegrationsByTypesRequest byCerberusIdRequest, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Creates a Pandora resource integration in Cerberus
        /// </summary>
        /// <param name="request">Pandora resource integration creation data</param>
        Task<Portal.ClientEx.Cerberus.V2_2.CreatePandoraResourceResult> CreateAsync(CreatePandoraResourceIntegrationRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Sets user roles to Pandora resource
        /// </summary>
        /// <param name="request">Pandora resource with user roles</param>
        Task<OperationResult> SetRolesAsync(SetPandoraResourceRolesRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Sets a list of supported operations to Pandora resource
        /// </summary>
        /// <param name="request">Pandora resource with supported operations</param>
        Task<OperationResult> SetOperationsAsync(SetPandoraResourceOperationsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Deletes a pandora resource
        /// Attention: it won't be reversed at all
        /// </summary>
        /// <param name="request">Pandora resource to delete</param>
        Task<OperationResult> DeleteAsync(DeleteIntegrationRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Searches Pandora integrations (right resources)
        /// </summary>
        /// <param name="request">Search parameters</param>
        [Obsolete("Используйте SearchByCerberusIdAsync")]
        Task<OperationResult<Portal.DataModel.CerberusV2.GetIntegrationsResponse>> SearchAsync(Portal.DataModel.CerberusV2.SearchIntegrationsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Creates Pandora resource integration in Cerberus
        /// </summary>
        /// <param name="request">Create request</param>
        [Obsolete("Используйте перегрузку CreateAsync с CreatePandoraResourceIntegrationRequest из модуля Portal.DataModel.CerberusV2_2")]
        Task<CreatePandoraResourceResult> CreateAsync(Portal.DataModel.CerberusV2.CreatePandoraResourceIntegrationRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Sets operations of Pandora resource integration in Cerberus
        /// </summary>
        /// <param name="request">Set operations request</param>
        [Obsolete("Используйте перегрузку SetOperationsAsync с SetPandoraResourceOperationsRequest из модуля Portal.DataModel.CerberusV2_2")]
        Task<OperationResult> SetOperationsAsync(Portal.DataModel.CerberusV2.SetPandoraResourceOperationsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Deletes Pandora resource integration in Cerberus
        /// </summary>
        /// <param name="request">Delete request</param>
        [Obsolete("Используйте перегрузку DeleteAsync с DeleteIntegrationRequest из модуля Portal.DataModel.CerberusV2_2")]
        Task<OperationResult> DeleteAsync(Portal.DataModel.CerberusV2.DeleteIntegrationRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}

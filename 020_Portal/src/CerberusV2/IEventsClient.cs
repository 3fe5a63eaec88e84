namespace Portal.CerberusV2
{
    using System;
    using System.Threading.Tasks;

    using Portal.Common;
    using Portal.DataModel.Cerberus;
    using Portal.DataModel.CerberusV2;

    /// <summary>
    /// CerberusEvents API client
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Searches for CerberusEvents by object
        /// </summary>
        /// <param name="request">Search parameters for object</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional sessionId</param>
        /// <returns>CerberusEvents search result</returns>
        Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>> SearchByObject(SearchEventsByObjectRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Searches for CerberusEvents by principal
        /// </summary>
        /// <param name="request">Search parameters for principal</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional sessionId</param>
        /// <returns>CerberusEvents search result</returns>
        Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>> SearchByPrincipal(SearchEventsByPrincipalRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Searches for CerberusEvents by role
        /// </summary>
        /// <param name="request">Search parameters for role</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional sessionId</param>
        /// <returns>CerberusEvents search result</returns>
        Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>> SearchByRole(SearchEventsByRoleRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Searches for CerberusEvents by service
        /// </summary>
        /// <param name="request">Search parameters for service</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional sessionId</param>
        /// <returns>CerberusEvents search result</returns>
        Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>> SearchByService(SearchEventsByServiceRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}

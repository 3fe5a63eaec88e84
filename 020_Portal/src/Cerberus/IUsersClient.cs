namespace Portal.Cerberus
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Portal.Common;
    using Portal.DataModel.Cerberus;

    /// <summary>
    /// Client for support user rights feature
    /// </summary>
    [Obsolete("Используйте Portal.CerberusV2.IAssignmentsClient и Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IUsersClient
    {
        /// <summary>
        /// Gets user services
        /// </summary>
        /// <param name="request">Get user services request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Service models</returns>
        [Obsolete("Используйте Portal.CerberusV2.IAssignmentsClient и Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<IList<ServiceModel>>> GetUserServices(GetUserServicesRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Add roles to user in concrete service
        /// </summary>
        /// <param name="request">Add roles to user request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IAssignmentsClient и Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> AddRoleToUser(AddRoleToUserRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Delete roles from user in concrete service
        /// </summary>
        /// <param name="request">Delete roles from user request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IAssignmentsClient и Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> DeleteRoleFromUser(DeleteRoleFromUserRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Search users in service 
        /// </summary>
        /// <param name="request">Search request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Search result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IAssignmentsClient и Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<SearchResponse<UserModel>>> SearchUsersInService(SearchUsersInServiceRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}

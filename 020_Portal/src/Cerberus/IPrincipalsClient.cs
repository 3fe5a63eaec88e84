namespace Portal.Cerberus
{
    using System;
    using System.Threading.Tasks;

    using Portal.Common;
    using Portal.Common.Cerberus;
    using Portal.DataModel.Cerberus;
    using Portal.DataModel.Cerberus.Entities;

    /// <summary>
    /// Клиент для работы с субъектами в Цербере.
    /// </summary>
    [Obsolete("Используйте Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IPrincipalsClient
    {
        /// <summary>
        /// Returns a list of service roles.
        /// </summary>
        /// <param name="request">Request parameters.</param>
        /// <param name="timeout">Optional timeout.</param>
        /// <param name="sessionId">Optional session id.</param>
        /// <returns>List of roles.</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<SearchResponse<PrincipalRoles>>> SearchPrincipals(SearchPrincipalsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Gets list of principals assigned with service or role.
        /// </summary>
        /// <param name="request">In 'input' property should be listed required services. Observed roles are sown in 'roles' array and list of principals is placed in 'users' array. Max request length - 1000 objects in 'input' array.</param>
        /// <param name="timeout">Optional timeout.</param>
        /// <param name="sessionId">Optional session id.</param>
        /// <returns>Returns list of users assigned to roles of services.</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<SearchPrincipalsByQueryResponse>> SearchPrincipals(SearchPrincipalsByQueryRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Search principals in system
        /// </summary>
        /// <param name="request">Search parameters.</param>
        /// <param name="timeout">Optional timeout.</param>
        /// <param name="sessionId">Optional session id.</param>
        /// <returns>Returns principalAssignments.</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<SearchResponse<PrincipalInfo>>> SearchPrincipals(SearchPrincipalsWithPermissionRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Search principals that have permission for at least one of objects in request.input.objects.
        /// </summary>
        /// <param name="request">Search parameters.</param>
        /// <param name="timeout">Optional timeout.</param>
        /// <param name="sessionId">Optional session id.</param>
        /// <returns>Returns SearchPrincipalByPermittedObjectsResult.</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<SearchResponse<PrincipalObjectPermissions>>> SearchPrincipals(SearchPrincipalByPermittedObjectsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Возвращает привилегии указанных субъектов. Также по запросу предоставляет привилегии для паттерна
        /// </summary>
        /// <param name="request">Request parameters</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Set permissions</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPrincipalsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<SearchResponse<PrincipalPrivileges>>> GetPrincipals(GetPrincipalsRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}

namespace Portal.Cerberus
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Portal.Common;
    using Portal.DataModel.Cerberus;
    using Portal.DataModel.CerberusV2;

    /// <summary>An interface that presents roles-specific actions</summary>
    [Obsolete("Используйте Portal.CerberusV2.IRolesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IRolesClient
    {
        /// <summary>Gets Cerberus role</summary>
        /// <param name="request">Get role request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Cerberus role</returns>
        [Obsolete("Используйте Portal.CerberusV2.IRolesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<BaseRole>> GetRole(GetRoleRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Gets service roles</summary>
        /// <param name="request">Get service roles request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Cerberus roles</returns>
        [Obsolete("Используйте Portal.CerberusV2.IRolesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<IList<BaseRole>>> GetServiceRoles(GetServiceRolesRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Creates new role</summary>
        /// <param name="request">Add role request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IRolesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> AddRole(AddRoleRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Updates existing role</summary>
        /// <param name="request">patch role request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IRolesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> PatchRole(PatchRoleRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Deletes role</summary>
        /// <param name="request">Delete role request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IRolesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> DeleteRole(DeleteRoleRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Возвращает привилегии 
        /// </summary>
        /// <param name="request">Request parameters</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Set permissions</returns>
        [Obsolete("Используйте Portal.CerberusV2.IRolesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<RolePermissions>>> SearchAsync(SearchRolesWithPermittedObjectsRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}

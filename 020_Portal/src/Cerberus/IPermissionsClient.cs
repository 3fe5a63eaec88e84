namespace Portal.Cerberus
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Portal.Common;
    using Portal.DataModel.Cerberus;
    using Portal.DataModel.Cerberus.Entities;

    /// <summary>An interface presents abilities to work with permissions</summary>
    [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IPermissionsClient
    {
        /// <summary>Gets object permissions list including operations groups</summary>
        /// <param name="request">Object permission request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Object permissions list</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<Permissions>> GetPermissions(GetPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Sets READ and WRITE permissions for users and roles</summary>
        /// <param name="request">Set permissions request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> SetPermissions(SetPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Gets principal's (user or role) permissions list for specific object path</summary>
        /// <param name="request">Object permission request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<Permissions>> GetPermissions(GetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Gets principal's (user or role) permissions list for specific object path</summary>
        /// <param name="request">Object permission request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<BatchPermissionsResponse>> BatchGetPermissions(BatchPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Gets role permissions list for the specific object path</summary>
        /// <param name="request">Object permission request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<BatchRolePermissionsResponse>> BatchGetPermissions(BatchRolePermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Gets permissions of principals for object path to root.
        /// Permissions for each user aggregate directly assigned permissions and permissions from group, in which user included.</summary>
        /// <param name="request">Object permission request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>List of principals rights</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<IList<PrincipalCumulativePermissions>>> GetCumulativePermissions(GetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Sets SER permissions for users and roles</summary>
        /// <param name="request">Set permissions request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> SetPermissions(SetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Sets permissions for users and roles</summary>
        /// <param name="request">Set permissions request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IPermissionsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> SetPermissions(SetPermissionsRequestV2 request, TimeSpan? timeout = null, string sessionId = null);
    }
}

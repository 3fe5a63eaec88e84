namespace Portal.Cerberus
{
    using System;
    using System.Threading.Tasks;
    using Portal.Common;
    using Portal.DataModel.Cerberus;

    /// <summary>An interface presents abilities to manage operations groups</summary>
    [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IOperationsGroupsClient
    {
        /// <summary>Creates new operations group</summary>
        /// <param name="request">Create operations group request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> CreateOperationsGroup(CreateOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Gets all operations groups</summary>
        /// <param name="request">Get operations groups request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Get operations groups response</returns>
        [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<GetOperationsGroupsResponse>> GetOperationsGroups(GetOperationsGroupsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Updates operations group members</summary>
        /// <param name="request">Update operations group request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> UpdateOperationsGroup(UpdateOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Deletes operations groups</summary>
        /// <param name="request">Delete operations group request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IOperationsGroupsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> DeleteOperationsGroup(DeleteOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}

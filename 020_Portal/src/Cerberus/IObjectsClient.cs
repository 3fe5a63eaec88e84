namespace Portal.Cerberus
{
    using System;
    using System.Threading.Tasks;
    using Portal.Common;
    using Portal.DataModel.Cerberus;
    using Portal.DataModel.Cerberus.Entities;
    using Object = Portal.DataModel.Cerberus.Entities.Object;

    /// <summary>
    /// An interface presents abilities to work with objects
    /// </summary>
    [Obsolete("Используйте Portal.CerberusV2.IObjectsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IObjectsClient
    {
        /// <summary>Gets object</summary>
        /// <param name="request">Cerberus object request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Cerberus object</returns>
        [Obsolete("Данный метод недоступен в API v2. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<Object>> GetObject(GetObjectByNameRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Gets service objects by pattern.
        /// In <see cref="GetServiceObjectsRequest"/> Pattern should be in regex format with escaped spaces 
        /// </summary>
        /// <param name="request">Service objects request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Service objects</returns>
        [Obsolete("Используйте CerberusV2.IObjectsClient.SearchAsync из модуля ManagementV2. Поддержка API v1 будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<SearchResponse<Object>>> GetServiceObjects(GetServiceObjectsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Create new object in Cerberus</summary>
        /// <param name="request">Create object request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Created object</returns>
        [Obsolete("Данный метод недоступен в V2. При использовании клиентов из модуля ManagementV2 создание объектов не требуется. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<Object>> CreateObject(CreateObjectRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Updates object by name</summary>
        /// <param name="request">Update object by name request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Данный метод недоступен в API v2. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> UpdateObject(UpdateObjectByNameRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Deletes object by name and all descendant objects</summary>
        /// <param name="request">Delete object by name request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте CerberusV2.IObjectsClient.DropAsync из модуля ManagementV2. Поддержка API v1 будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> DeleteObject(DeleteObjectByNameRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}

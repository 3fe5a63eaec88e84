namespace Portal.Cerberus
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Portal.Common;
    using Portal.DataModel.Cerberus;
    using Portal.DataModel.Cerberus.Entities;

    /// <summary>An interface that presents services-specific actions</summary>
    [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IServicesClient
    {
        /// <summary>Gets service by name</summary>
        /// <param name="serviceName">Service name</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Service model</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<ServiceConfiguration>> GetService(string serviceName, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Gets all services</summary>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Services list</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<IList<ServiceConfiguration>>> GetServicesList(TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Creates a new service in Cerberus</summary>
        /// <param name="request">Service creation data</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> AddService(AddServiceRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Updates service in Cerberus</summary>
        /// <param name="request">Service updating request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Misspelling. Use PatchService")]
        Task<OperationResult> ParchService(PatchServiceRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Updates service in Cerberus</summary>
        /// <param name="request">Service updating request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> PatchService(PatchServiceRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Deletes service in Cerberus</summary>
        /// <param name="serviceName">Service name</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> DeleteService(string serviceName, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Creates a new operation for a service</summary>
        /// <param name="request">Operation creation data</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> CreateOperation(CreateOperationRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Retrives service operations</summary>
        /// <param name="request">Get operations request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>List of operations</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<IList<Operation>>> GetOperations(GetOperationsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Updates an operation</summary>
        /// <param name="request">Operation update data</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> UpdateOperation(UpdateOperationRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>Deletes an operation</summary>
        /// <param name="request">Operation name and service name</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> DeleteOperation(DeleteOperationRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Gets service admins
        /// </summary>
        /// <param name="request">Service admins request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Service admins</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<GetServiceAdminsResponse>> GetAdmins(GetServiceAdminsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Adds admin to service
        /// </summary>
        /// <param name="request">Add service admin</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> AddAdmin(AddServiceAdminRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Removes admin from service admins
        /// </summary>
        /// <param name="request">Remove service admin request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional session id</param>
        /// <returns>Operation result</returns>
        [Obsolete("Используйте Portal.CerberusV2.IServicesClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> RemoveAdmin(RemoveServiceAdminRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}

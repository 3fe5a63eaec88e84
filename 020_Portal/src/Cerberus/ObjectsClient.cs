/*
 * Sends Cerberus object requests. ObjectsRequestsFactory turns each typed request plus an optional
 * session id into a request, and a ClusterClientRequestSender built once in the constructor
 * dispatches it with a per-call strategy and timeout. Reads pass Forking2 and a typed mapper.
 * Create passes Sequential1 and maps the created Object back. Update and delete pass Sequential2
 * and return a plain OperationResult.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Vostok.Logging.Abstractions;
using Object = Portal.DataModel.Cerberus.Entities.Object;

namespace Portal.Cerberus
{
    /// <summary>
    /// Inside this class, Object means the Cerberus entity through the using alias, not
    /// System.Object.
    /// </summary>
    internal class ObjectsClient : IObjectsClient
    {
        private readonly ObjectsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal ObjectsClient(ClientSettings settings, ClientEx.Common.ClusterClient.IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new ObjectsRequestsFactory(settings.AuthProvider);
            
            // The response handler is chosen for ServiceType.Cerberus. When
            // UnderlyingClientSettings is null, the null-conditional passes null as the extra
            // cluster-client setup.
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup()
            );
        }

        /// <summary>
        /// A null timeout is handed to the sender as null; settings.DefaultTimeout was already
        /// given to the sender at construction.
        /// </summary>
        public Task<OperationResult<Object>> GetObject(GetObjectByNameRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.GetObject(request, sessionId),
                RequestStrategy.Forking2, 
                OperationResultFactory<Object>.Instance,
                SuccessfulResponseMapper<Object>.Instance, 
                log, 
                timeout
            );
        }
        
        /// <summary>
        /// Returns a SearchResponse of Object entities for the service named in the request.
        /// </summary>
        public Task<OperationResult<SearchResponse<Object>>> GetServiceObjects(GetServiceObjectsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.GetObjects(request, sessionId),
                RequestStrategy.Forking2,
                OperationResultFactory<SearchResponse<Object>>.Instance,
                SuccessfulResponseMapper<SearchResponse<Object>>.Instance,
                log,
                timeout
            );
        }

        /// <summary>
        /// This is the only call here that uses Sequential1, and it returns the created entity.
        /// </summary>
        public Task<OperationResult<Object>> CreateObject(CreateObjectRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.CreateObject(request, sessionId),
                RequestStrategy.Sequential1,
                OperationResultFactory<Object>.Instance,
                SuccessfulResponseMapper<Object>.Instance,
                log,
                timeout
            );
        }

        /// <summary>
        /// No result factory or mapper is passed, so only the outcome is returned, with no body.
        /// </summary>
        public Task<OperationResult> UpdateObject(UpdateObjectByNameRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.UpdateObject(request, sessionId),
                RequestStrategy.Sequential2, 
                log, 
                timeout
            );
        }
        
        public Task<OperationResult> DeleteObject(DeleteObjectByNameRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.DeleteObject(request, sessionId),
                RequestStrategy.Sequential2, 
                log, 
                timeout
            );
        }
    }
}

/*
 * Sends operations-group requests to Cerberus. OperationsGroupsRequestsFactory builds each request
 * from the typed input and an optional session id, and one ClusterClientRequestSender, set up in
 * the constructor, dispatches it. JobsClient wraps this class, so job calls end up here. The
 * single read uses Forking3 with a typed mapper. Create, update and delete share Sequential2 with
 * the non-generic factory and mapper.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Logging.Abstractions;

namespace Portal.Cerberus
{
    internal class OperationsGroupsClient : IOperationsGroupsClient
    {
        private readonly OperationsGroupsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// Settings are read once here: the log, the auth provider for the factory, and the default
        /// timeout and optional cluster setup for the sender.
        /// </summary>
        internal OperationsGroupsClient(ClientSettings settings, ClientEx.Common.ClusterClient.IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new OperationsGroupsRequestsFactory(settings.AuthProvider);
            
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup()
            );
        }

        /// <summary>
        /// The non-generic OperationResultFactory and SuccessfulResponseMapper yield an
        /// OperationResult without a response body.
        /// </summary>
        public Task<OperationResult> CreateOperationsGroup(CreateOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.CreateOperationsGroup(request, sessionId),
                RequestStrategy.Sequential2, 
                OperationResultFactory.Instance,
                SuccessfulResponseMapper.Instance, 
                log, 
                timeout
            );
        }
        
        /// <summary>
        /// The only read in this class. JobsClient.GetJobs awaits this result and maps its
        /// OperationsGroups into Job objects.
        /// </summary>
        public Task<OperationResult<GetOperationsGroupsResponse>> GetOperationsGroups(GetOperationsGroupsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.GetOperationsGroups(request, sessionId),
                RequestStrategy.Forking3,
                OperationResultFactory<GetOperationsGroupsResponse>.Instance, 
                SuccessfulResponseMapper<GetOperationsGroupsResponse>.Instance, 
                log, 
                timeout
            );
        }

        /// <summary>
        /// Append and remove lists travel inside the request built by the factory; this method adds
        /// no checks of its own.
        /// </summary>
        public Task<OperationResult> UpdateOperationsGroup(UpdateOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.UpdateOperationsGroup(request, sessionId),
                RequestStrategy.Sequential2, 
                OperationResultFactory.Instance,
                SuccessfulResponseMapper.Instance, 
                log, 
                timeout
            );
        }

        /// <summary>
        /// Uses the same strategy, factory and mapper as create and update.
        /// </summary>
        public Task<OperationResult> DeleteOperationsGroup(DeleteOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.DeleteOperationsGroup(request, sessionId),
                RequestStrategy.Sequential2, 
                OperationResultFactory.Instance,
                SuccessfulResponseMapper.Instance, 
                log, 
                timeout
            );
        }
    }
}

/*
 * Client for the permissions service plus lazy access to its event feed. Reads and writes build
 * requests with PermissionsRequestFactory and go through one sender that uses the Permissions
 * response handler. Reads pass a fresh PermissionsResponseMapper, or the batch variant, so an OK
 * response becomes typed ServiceInfo data. Writes and deletes return only a status. Events are
 * served by a separate PermissionsEventClient that is built on first use from a second cluster
 * client factory.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.ClientEx.Permissions.ResponseMappers;
using Portal.Common;
using Portal.DataModel.Permissions;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Permissions
{
    public class PermissionsClient : IPermissionsClient
    {
        private readonly ILog log;
        private readonly PermissionsRequestFactory factory;
        private readonly IClusterClientRequestSender sender;
        /// <summary>
        /// Held only for the lazy Events client; permission calls themselves use the factory passed
        /// as permissionsClusterClientFactory.
        /// </summary>
        private readonly IClusterClientFactory eventsClusterClientFactory;
        private readonly ClientSettings settings;
        private PermissionsEventClient events;

        /// <summary>
        /// Takes two cluster client factories because permissions and events are reached through
        /// different clusters. Only the permissions factory feeds this sender.
        /// </summary>
        internal PermissionsClient(ClientSettings settings, IClusterClientFactory permissionsClusterClientFactory, IClusterClientFactory eventsClusterClientFactory)
        {
            this.settings = settings;
            log = settings.VostokLog;
            factory = new PermissionsRequestFactory(settings.AuthProvider);
            this.eventsClusterClientFactory = eventsClusterClientFactory;
            sender = new ClusterClientRequestSender(permissionsClusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Permissions),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Built on first read and cached in events; it gets the same settings but the events
        /// cluster client factory.
        /// </summary>
        public IPermissionsEventClient Events => events ?? (events = new PermissionsEventClient(settings, eventsClusterClientFactory));
        
        /// <summary>
        /// Single resource read, sent with Forking3. The mapper accepts only 200 OK and
        /// deserializes the body into one ServiceInfo.
        /// </summary>
        public Task<OperationResult<ServiceInfo>> GetPermission(Guid customerId, string resourceId, TimeSpan? timeout = default)
        {
            return sender.SendAsync(
                factory.BuildGetRequest(customerId, resourceId),
                RequestStrategy.Forking3,
                OperationResultFactory<ServiceInfo>.Instance,
                new PermissionsResponseMapper<ServiceInfo>(),
                log,
                timeout);
        }

        /// <summary>
        /// Same as the single read, but without resourceId, so the OK body is deserialized as a
        /// ServiceInfo array.
        /// </summary>
        public Task<OperationResult<ServiceInfo[]>> GetPermissions(Guid customerId, TimeSpan? timeout = default)
        {
            return sender.SendAsync(
                factory.BuildGetRequest(customerId),
                RequestStrategy.Forking3,
                OperationResultFactory<ServiceInfo[]>.Instance,
                new PermissionsResponseMapper<ServiceInfo[]>(),
                log,
                timeout);
        }

        /// <summary>
        /// Sent with Forking2. BatchGetPermissionsResponseMapper reads the body with
        /// ServiceInfoWithConsumerIdSerializer rather than the plain Serializer.
        /// </summary>
        public Task<OperationResult<ServiceInfo[]>> BatchGetPermissions(ServiceInfoId[] serviceInfoIds, TimeSpan? timeout = default)
        {
            return sender.SendAsync(
                factory.BuildBatchGetRequest(serviceInfoIds),
                RequestStrategy.Forking2,
                OperationResultFactory<ServiceInfo[]>.Instance,
                new BatchGetPermissionsResponseMapper(),
                log,
                timeout);
        }

        /// <summary>
        /// Uses Sequential2 and no mapper, so success carries no payload. consumerId is passed into
        /// the factory parameter named customerId.
        /// </summary>
        public Task<OperationResult> WritePermissions(Guid consumerId, ServiceInfo[] serviceInfos, TimeSpan? timeout = default)
        {
            return sender.SendAsync(
                factory.BuildWriteRequest(consumerId, serviceInfos),
                RequestStrategy.Sequential2,
                log,
                timeout);
        }

        /// <summary>
        /// Mirrors WritePermissions but builds a DELETE request with the same plain-text body
        /// format.
        /// </summary>
        public Task<OperationResult> DeletePermissions(Guid consumerId, ServiceInfo[] serviceInfos, TimeSpan? timeout = default)
        {
            return sender.SendAsync(
                factory.BuildDeleteRequest(consumerId, serviceInfos),
                RequestStrategy.Sequential2,
                log,
                timeout);
        }
    }
}

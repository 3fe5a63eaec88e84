/*
 * Reads permission-change events from the events service, either for all users or for one user id.
 * Requests come from PermissionsEventsRequestFactory and are sent with Sequential1 through one
 * sender that uses the Events response handler. Each result is an
 * EventsResponse<PermissionsEvent>.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Permissions;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Permissions
{
    public class PermissionsEventClient : IPermissionsEventClient
    {
        private readonly ILog log;
        private readonly PermissionsEventsRequestFactory factory;
        private readonly IClusterClientRequestSender clusterClientSender;
        
        /// <summary>
        /// Internal; it is created lazily by PermissionsClient.Events with the events cluster
        /// client factory, and it reuses the shared log and default timeout.
        /// </summary>
        internal PermissionsEventClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new PermissionsEventsRequestFactory(settings.AuthProvider);
            clusterClientSender = new ClusterClientRequestSender(clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Events),
                settings.DefaultTimeout,
                log,
                settings?.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Get all events
        /// </summary>
        public Task<OperationResult<EventsResponse<PermissionsEvent>>> GetAllPermissionsEvents(PermissionsEventRequest request,
            TimeSpan? timeout = default, string sessionId = default)
        {
            // The request carries no session id, because the factory builds it with
            // CreateRequestBuilderWithoutSessionId.
            return clusterClientSender.SendAsync<EventsResponse<PermissionsEvent>>(
                factory.AllEventsRequest(request),
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// Get events by user id
        /// </summary>
        public Task<OperationResult<EventsResponse<PermissionsEvent>>> GetPermissionsEventsByUserId(Guid userId, PermissionsEventRequest request,
            TimeSpan? timeout = default, string sessionId = default)
        {
            // Same as the all-events call, except that the path includes userId.
            return clusterClientSender.SendAsync<EventsResponse<PermissionsEvent>>(
                factory.EventsRequestByUserId(userId, request),
                RequestStrategy.Sequential1,
                log,
                timeout);
        }
    }
}

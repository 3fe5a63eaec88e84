/*
 * Reads the authorizator event feeds for ACL changes and bindings. It uses its own
 * ClusterClientRequestSender, set up with the Events response handler and whatever cluster factory
 * is passed in. Each method turns the caller's AuthorizatorEventRequest into a GET through
 * AuthorizatorEventsRequestFactory, then sends it with Sequential1, the shared log and the
 * optional timeout.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Authorizator;
using Vostok.Logging.Abstractions;

namespace Portal.Authorizator
{
    public class AuthorizatorEventsClient : IAuthorizatorEventsClient
    {
        private readonly ILog log;
        private readonly AuthorizatorEventsRequestFactory factory;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// Same wiring as AuthorizatorClient's sender, except for the response handler and cluster
        /// factory. A null UnderlyingClientSettings again yields a null cluster setup.
        /// </summary>
        internal AuthorizatorEventsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new AuthorizatorEventsRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Events),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult<EventsResponse<ACLEvent>>> GetACLEventsAsync(AuthorizatorEventRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // The reply is read as EventsResponse<ACLEvent>; GetBindingEventsAsync below does the
            // same for BindingEvent.
            return sender.SendAsync<EventsResponse<ACLEvent>>(factory.ACLEventsRequest(request), RequestStrategy.Sequential1, log, timeout);
        }

        public Task<OperationResult<EventsResponse<BindingEvent>>> GetBindingEventsAsync(AuthorizatorEventRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<EventsResponse<BindingEvent>>(factory.BindingEventsRequest(request), RequestStrategy.Sequential1, log, timeout);
        }
    }
}

/*
 * Searches the Cerberus event log by object, principal, role or service. The constructor builds a
 * request factory from the auth provider and a sender bound to the Cerberus response handler. Each
 * search builds its request with the factory, optionally tagged with a session id, and sends it
 * with Forking2. All four share one response shape, a SearchResponse of CerberusEvent wrapped in
 * OperationResult, so callers can handle them alike.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.Common.Cerberus;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2;
using Vostok.Logging.Abstractions;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;

namespace Portal.CerberusV2
{
    internal class EventsClient : IEventsClient
    {
        private readonly EventsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal EventsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;

            factory = new EventsRequestsFactory(settings.AuthProvider);

            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// The sessionId defaults to null and goes to the factory unchanged; the timeout goes to
        /// the sender as given.
        /// </summary>
        public Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>> SearchByObject(
            SearchEventsByObjectRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // The type argument is the payload type only; the sender wraps it in OperationResult,
            // which is why the declared return type has one more layer.
            return sender.SendAsync<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>(factory.SearchByObject(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>> SearchByPrincipal(
            SearchEventsByPrincipalRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>(factory.SearchByPrincipal(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// Same pattern as the other searches; only the factory method and request type differ.
        /// </summary>
        public Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>> SearchByRole(SearchEventsByRoleRequest request,
            TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>(factory.SearchByRole(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>> SearchByService(
            SearchEventsByServiceRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<Portal.DataModel.Cerberus.SearchResponse<CerberusEvent>>(factory.SearchByService(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }
    }
}

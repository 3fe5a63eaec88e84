/*
 * Fetches certificate change events from the events service, in an older and a V2 event shape,
 * through a cluster sender set up with the Events response handler. Both calls build the request
 * without a session id and send it with Sequential1.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Vostok.Logging.Abstractions;

namespace Portal.Certificates
{
    internal class CertificatesEventsClient : ICertificatesEventsClient
    {
        private readonly CertificatesEventsRequestFactory factory;
        private readonly ILog log;
        /// <summary>
        /// Held as the concrete sender type, so the calls below cast it to
        /// IClusterClientRequestSender to reach the interface's SendAsync.
        /// </summary>
        private readonly ClusterClientRequestSender clusterClientSender;

        /// <summary>
        /// No null check here, so a null settings throws NullReferenceException on its first line.
        /// </summary>
        internal CertificatesEventsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new CertificatesEventsRequestFactory(settings.AuthProvider);
            clusterClientSender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Events), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Returns events deserialized as CertificatesEvent from the older endpoint.
        /// </summary>
        [Obsolete("Use GetEventsAsyncV2")]
        public Task<OperationResult<EventsResponse<CertificatesEvent>>> GetEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return ((IClusterClientRequestSender)clusterClientSender).SendAsync<EventsResponse<CertificatesEvent>>(factory.EventsRequest(request), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Same request parameters as GetEventsAsync, but it targets the V2 path and deserializes
        /// CertificatesEventV2.
        /// </summary>
        public Task<OperationResult<EventsResponse<CertificatesEventV2>>> GetEventsAsyncV2(EventsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return ((IClusterClientRequestSender)clusterClientSender).SendAsync<EventsResponse<CertificatesEventV2>>(factory.EventsRequestV2(request), RequestStrategy.Sequential1, log, timeout);
        }
    }
}

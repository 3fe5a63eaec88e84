/*
 * Builds GET requests for the two certificate event feeds. The event request parameters are
 * applied by SetEventsRequest, and neither request carries a session id.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Events;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Certificates
{
    internal class CertificatesEventsRequestFactory
    {
        private readonly RequestBuilderFactory factory;

        public CertificatesEventsRequestFactory(IAuthenticationProvider provider)
        {
            factory = new RequestBuilderFactory(provider);
        }

        /// <summary>
        /// Uses the older event path; the result is only usable with the CertificatesEvent response
        /// type.
        /// </summary>
        public Request EventsRequest(EventsRequest request)
        {
            return factory.CreateRequestBuilderWithoutSessionId("GET", "news/v1/certificates")
                          .SetEventsRequest(request)
                          .Build();
        }

        /// <summary>
        /// Same as EventsRequest apart from the path, which selects the V2 event shape.
        /// </summary>
        public Request EventsRequestV2(EventsRequest request)
        {
            return factory.CreateRequestBuilderWithoutSessionId("GET", "news/v1/certificatesV2")
                          .SetEventsRequest(request)
                          .Build();
        }
    }
}

/*
 * Declares reads of certificate event feeds in two versions that share one EventsRequest and
 * differ only in the event type of the response.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;

namespace Portal.Certificates {
	public interface ICertificatesEventsClient {
		[Obsolete("Use GetEventsAsyncV2")]
		Task<OperationResult<EventsResponse<CertificatesEvent>>> GetEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<EventsResponse<CertificatesEventV2>>> GetEventsAsyncV2(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);
	}
}

/*
 * Declares asynchronous registration, update, lookup and search of certificates, with certificate
 * events reachable through the Events property. Lookups return certificate fields as
 * string-to-string dictionaries, and the batch lookup returns a list of such dictionaries. The
 * SearchRequest alias pins that name to Portal.Common.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Portal.Common;
using SearchRequest = Portal.Common.SearchRequest;

namespace Portal.Certificates {
	public interface ICertificatesClient {
		ICertificatesEventsClient Events { get; }

		Task<OperationResult> RegisterAsync(X509Certificate2 cert, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> RegisterAsync(RegisterRequest request, TimeSpan? timeout = null, string sessionId = null);
		/// <summary>
		/// RegisterAsync2 mirrors the two RegisterAsync overloads, but its result carries a string
		/// dictionary instead of no payload; a caller can pass either an X509Certificate2 or a
		/// prepared RegisterRequest.
		/// </summary>
		Task<OperationResult<Dictionary<string, string>>> RegisterAsync2(X509Certificate2 cert, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<Dictionary<string, string>>> RegisterAsync2(RegisterRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<BatchRegisterResponse>> BatchRegisterAsync(BatchRegisterRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult> UpdateAsync(UpdateRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<Dictionary<string, string>>> GetFieldsAsync(GetRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<IList<Dictionary<string, string>>>> BatchGetFieldsAsync(BatchGetRequest request, TimeSpan? timeout = null, string sessionId = null);
		Task<OperationResult<SearchResponse>> SearchAsync(SearchRequest request, TimeSpan? timeout = null, string sessionId = null);
	}
}

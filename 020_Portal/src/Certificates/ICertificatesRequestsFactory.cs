/*
 * Declares builders that turn certificate request objects into cluster client Request values, one
 * per operation, each optionally tagged with a session id. The methods return a Request rather
 * than a task, so sending is left to the caller.
 */
using Vostok.Clusterclient.Core.Model;
using SearchRequest = Portal.Common.SearchRequest;

namespace Portal.Certificates {
	public interface ICertificatesRequestsFactory {
		Request RegisterRequest(RegisterRequest request, string sessionId = null);
		Request BatchRegisterRequest(BatchRegisterRequest request, string sessionId = null);
		Request UpdateRequest(UpdateRequest request, string sessionId = null);
		Request GetRequest(GetRequest getRequest, string sessionId = null);
		Request BatchGetRequest(BatchGetRequest getRequest, string sessionId = null);
		Request SearchRequest(SearchRequest searchRequest, string sessionId = null);
	}
}

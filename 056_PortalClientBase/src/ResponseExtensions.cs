/*
 * Reads a response's trace id from the header named by TraceIdHeaderName, returning the header
 * indexer's value as it is.
 */
using Kontur.Api.Client.Vostok.Extensions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base
{
    public static class ResponseExtensions
    {
        private const string TraceIdHeaderName = "X-Kontur-Trace-Id";
        
        public static string GetTraceFromHeader(this Response response)
        {
            return response.Headers[TraceIdHeaderName];
        }
    }
}

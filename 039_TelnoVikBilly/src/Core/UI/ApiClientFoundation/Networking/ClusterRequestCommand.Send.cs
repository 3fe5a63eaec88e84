using System;
using System.Net;
using System.Threading.Tasks;

using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    internal partial class ClusterRequestCommand
    {
        private Request CreateRequest()
        {
            // Auth token and client version are always sent; a null version goes out as "unknown".
            var request = new Request(httpMethod.Method, BuildUriString())
                          .WithHeader("x-Auth-CustomToken", authToken.ToString())
                          .WithHeader("X-Client-Version", clientVersion ?? "unknown");
            // An empty or null accept value means no Accept header at all.
            if (!string.IsNullOrEmpty(accept))
                request = request.WithAcceptHeader(accept);
            var userInfo = userInfoProvider.Get();
            if (!string.IsNullOrEmpty(userInfo))
                request = request.WithHeader("X-User-Info", userInfo);
            // Caller-supplied headers are applied last, after the fixed ones above.
            if (headers != null)
                foreach (var header in headers)
                    request = request.WithHeader(header.Key, header.Value);
            // A content type is set only when there is a body, so a body-less request has no
            // Content-Type.
            if (body != null)
                request = request.WithContent(body).WithContentTypeHeader(contentType);
            return request;
        }

        private async Task<ApiResponse> GetResponseAsync(Request request)
        {
            if (enableDebugLog)
                log.Debug(ToString());
            // timeoutMills is in milliseconds, e.g. 5000 gives the whole send a five-second
            // budget.
            var result = await clusterClient.SendAsync(request, TimeSpan.FromMilliseconds(timeoutMills), requestStrategy).ConfigureAwait(false);
            var responseHeaders = new WebHeaderCollection();
            foreach (var header in result.Response.Headers)
                responseHeaders.Add(header.Name, header.Value);
            // Any numeric code is cast, including ones HttpStatusCode has no name for.
            return new ApiResponse
            {
                StatusCode = (HttpStatusCode)result.Response.Code,
                Body = result.Response.Content.ToArray(),
                Headers = responseHeaders,
            };
        }
    }
}

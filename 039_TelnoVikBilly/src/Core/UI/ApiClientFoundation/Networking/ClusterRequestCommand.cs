/*
 * Holds one fully built API request, sends it through a cluster client and turns the raw reply
 * into an ApiResponse. Each send path builds the request and awaits the raw response. SendAsync
 * then chooses what the value is: either just the body bytes or the whole raw response. A non-2xx
 * reply becomes a failure whose message is the body decoded as UTF-8, or a fixed text when the
 * body is empty. ToString renders the method, URI, Accept, Content-Type and body for inspection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using TelnoVik.Billy.Core.UI.ApiClientFoundation.Extensions;

using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    internal partial class ClusterRequestCommand : IBuiltApiRequest
    {
        private readonly IClusterClient clusterClient;
        private readonly string path;
        private readonly Guid authToken;
        private readonly HttpMethod httpMethod;
        private readonly byte[] body;
        private readonly string accept;
        private readonly string contentType;
        private readonly IReadOnlyCollection<(string Name, string Value)> queryParams;
        private readonly Dictionary<string, string> headers;
        private readonly int timeoutMills;
        private readonly IRequestStrategy requestStrategy;
        private readonly string clientVersion;
        private readonly ILog log;
        private readonly bool enableDebugLog;
        private readonly IUserInfoProvider userInfoProvider;

        public ClusterRequestCommand(HttpMethod httpMethod, string path, Guid authToken, string accept, string contentType, IReadOnlyCollection<(string, string)> queryParams, byte[] body, int timeoutMills, IRequestStrategy requestStrategy, Dictionary<string, string> headers, IClusterClient clusterClient, string clientVersion, ILog log, bool enableDebugLog, IUserInfoProvider userInfoProvider)
        {
            this.httpMethod = httpMethod;
            this.path = path;
            this.authToken = authToken;
            this.accept = accept;
            this.contentType = contentType;
            this.queryParams = queryParams;
            this.body = body;
            this.timeoutMills = timeoutMills;
            this.requestStrategy = requestStrategy;
            this.headers = headers;
            this.clusterClient = clusterClient;
            this.clientVersion = clientVersion;
            this.log = log;
            this.enableDebugLog = enableDebugLog;
            // A missing provider is replaced by the default one, so userInfoProvider is never null
            // after construction.
            this.userInfoProvider = userInfoProvider ?? new DefaultUserInfoProvider();
        }

        /// <summary>
        /// On a 2xx status the value is the body bytes, which the typed payments client then
        /// deserializes.
        /// </summary>
        public Task<ApiResponse<byte[]>> SendAsync()
        {
            return SendAsync(response => response.Body);
        }
        
        /// <summary>
        /// The value is the whole raw response, for callers that need more than the body.
        /// </summary>
        public Task<ApiResponse<ApiResponse>> SendAndGetNetworkResponseAsync()
        {
            return SendAsync(response => response);
        }

        /// <summary>
        /// Returns the raw response without any success check, leaving status handling to the
        /// caller.
        /// </summary>
        public async Task<ApiResponse> SendAndGetRawNetworkResponseAsync()
        {
            var request = CreateRequest();
            var networkResponse = await GetResponseAsync(request).ConfigureAwait(false);
            return networkResponse;
        }

        /// <summary>
        /// getResult runs only on success. A 404 with an empty body yields the message No answer
        /// from server. Response status code is NotFound. A 500 whose body holds text uses that
        /// text as the message.
        /// </summary>
        private async Task<ApiResponse<TResult>> SendAsync<TResult>(Func<ApiResponse, TResult> getResult)
        {
            var networkResponse = await SendAndGetRawNetworkResponseAsync().ConfigureAwait(false);

            return networkResponse.StatusCode.IsSuccess() ? ApiResponse<TResult>.Ok(getResult(networkResponse), networkResponse.StatusCode) : networkResponse.Body.Length == 0 ? ApiResponse<TResult>.Failure(networkResponse.StatusCode, $"No answer from server. Response status code is {networkResponse.StatusCode}") : ApiResponse<TResult>.Failure(networkResponse.StatusCode, networkResponse.Body.ToUtf8String());
        }

        private Uri BuildUriString()
        {
            // Starts from an empty base, so the result is a relative URI of path plus query. Names
            // and values are appended in collection order.
            var builder = new RequestUrlBuilder("").AppendToPath(path);
            if (queryParams != null && queryParams.Count > 0)
            {
                foreach (var (name, value) in queryParams)
                    builder.AppendToQuery(name, value);
            }
            return builder.Build();
        }

        /// <summary>
        /// Decodes the body as UTF-8 whatever it contains, and leaves out the headers and the auth
        /// token.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"{httpMethod} {BuildUriString()}");
            sb.AppendLine($"Accept: {accept}");
            if(!string.IsNullOrEmpty(contentType))
                sb.AppendLine($"ContentType: {contentType}");
            if(body != null)
                sb.AppendLine(Encoding.UTF8.GetString(body));

            return sb.ToString();
        }
    }
}

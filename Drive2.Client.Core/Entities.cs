/*
 * Every endpoint group sends requests the same way. It reads the session and adds it as an
 * auth.sid authorization header when present. It then sends through the cluster client with the
 * caller's timeout and wraps the answer in a Drive2Result. On a 2xx code, parse builds the value,
 * and any exception from parse propagates. Any other code becomes a DriveError with the body text,
 * a status from ToStatus and the numeric code.
 */
using System;
using System.Threading.Tasks;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;

namespace Drive2.Client.Core
{
    /// <summary>
    /// Base of the client's endpoint groups: authorizes a request, sends it and wraps the answer.
    /// </summary>
    public abstract class Entities
    {
        private readonly IAuthProvider authProvider;
        private readonly IClusterClient clusterClient;

        protected Entities(IAuthProvider authProvider, IClusterClient clusterClient)
        {
            this.authProvider = authProvider ?? throw new ArgumentNullException(nameof(authProvider));
            this.clusterClient = clusterClient ?? throw new ArgumentNullException(nameof(clusterClient));
        }

        /// <summary>
        /// A 2xx answer goes through parse; any other becomes an error result carrying the body text.
        /// </summary>
        protected async Task<Drive2Result<T>> SendRequest<T>(Request request, Func<Response, T> parse, TimeSpan timeout)
        {
            var sessionId = authProvider.GetSessionId();
            // The session is read again for each request, so the provider's value can change
            // between calls; null sends the request without authorization.
            if (sessionId != null)
                request = request.WithAuthorizationHeader("auth.sid", sessionId);

            var response = (await clusterClient.SendAsync(request, timeout).ConfigureAwait(false)).Response;
            if (response.Code.IsSuccessful())
                return new Drive2Result<T>(response.Code, parse(response), response.Headers);

            return new Drive2Result<T>(response.Code, new DriveError(response.Content.ToString(), ToStatus(response.Code), (int) response.Code), response.Headers);
        }

        private static ErrorStatus ToStatus(ResponseCode code)
        {
            switch (code)
            {
                case ResponseCode.BadRequest: return ErrorStatus.BadRequest;
                case ResponseCode.Unauthorized: return ErrorStatus.Unauthorized;
                case ResponseCode.Forbidden: return ErrorStatus.Forbidden;
                case ResponseCode.NotFound: return ErrorStatus.NotFound;
                case ResponseCode.Conflict: return ErrorStatus.Conflict;
                case ResponseCode.PreconditionFailed: return ErrorStatus.PreconditionFailed;
                // Codes without a case of their own: a 5xx code such as 503 maps to ServerError,
                // and anything else, such as 429, maps to Unknown.
                default: return code.IsServerError() ? ErrorStatus.ServerError : ErrorStatus.Unknown;
            }
        }
    }
}

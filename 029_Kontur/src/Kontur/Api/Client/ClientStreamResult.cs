/*
 * Binds a ClientStreamResponse to a status result; disposing the result disposes the stream
 * response, and Response throws once the result is disposed or unsuccessful.
 */
using System;
using Kontur.Api.Client.Errors;

namespace Kontur.Api.Client
{
    public sealed class ClientStreamResult : ClientDisposableResult<ClientStreamResponse>
    {
        public ClientStreamResult(
            int statusCode,
            ClientStreamResponse response,
            Error error = null,
            string traceId = null)
            : base(statusCode, response, error, traceId)
        {
        }

        [Obsolete("Use ClientResults.Stream()")]
        public ClientStreamResult(
            ClientStreamResponse response,
            int statusCode,
            string traceId = null)
            : base(statusCode, response, traceId: traceId)
        {
        }

        /// <summary>
        /// Passes a null response, so only the error and status reach the result.
        /// </summary>
        [Obsolete("Use ClientResults.StreamFailure()")]
        public ClientStreamResult(Error error, int statusCode, string traceId = null)
            : base(statusCode, null, error, traceId)
        {
        }
    }
}

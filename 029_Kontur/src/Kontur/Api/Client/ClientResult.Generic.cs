/*
 * Carries a typed response alongside the status code, error and trace id kept by the base
 * ClientResult. Response is returned only after EnsureSuccess passes, so a result with an error or
 * a status outside 200–299 throws ClientResultException instead of yielding the stored value.
 */
using System;
using Kontur.Api.Client.Errors;

namespace Kontur.Api.Client
{
    public sealed class ClientResult<TResponse> : ClientResult
    {
        private readonly TResponse response;

        public ClientResult(
            int statusCode,
            TResponse response,
            Error error = null,
            string traceId = null)
            : base(statusCode, error, traceId)
        {
            this.response = response;
        }

        [System.Obsolete("Use ClientResults.Success<TResponse>()")]
        public ClientResult(
            TResponse response,
            int statusCode,
            string traceId = null)
            : base(statusCode, traceId: traceId)
        {
            this.response = response;
        }

        /// <summary>
        /// No response is stored here, so the field keeps the default value of TResponse.
        /// </summary>
        [System.Obsolete("Use ClientResults.Failure<TResponse>()")]
        public ClientResult(
            Error error,
            int statusCode,
            string traceId = null)
            : base(error, statusCode, traceId)
        {
        }

        public TResponse Response
        {
            get
            {
                EnsureSuccess();
                return response;
            }
        }
    }
}

/*
 * Holds a disposable response alongside the status code, error and trace id of ClientResult.
 * Response throws ObjectDisposedException after Dispose, and otherwise runs EnsureSuccess first,
 * so a failed result throws instead of returning the response.
 */
using System;

namespace Kontur.Api.Client
{
    public class ClientDisposableResult<TResponse> : ClientResult, IDisposable
        where TResponse : IDisposable
    {
        private readonly TResponse response;

        private bool disposed;

        protected ClientDisposableResult(
            int statusCode,
            TResponse response,
            Kontur.Api.Client.Errors.Error error = null,
            string traceId = null)
            : base(statusCode, error, traceId)
        {
            this.response = response;
        }

        public TResponse Response
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(nameof(ClientDisposableResult<TResponse>));
                }

                EnsureSuccess();
                return response;
            }
        }

        public virtual void Dispose()
        {
            if (!disposed)
            {
                // Failure results may hold a null response, so the call is skipped for them.
                response?.Dispose();
                disposed = true;
            }
        }
    }
}

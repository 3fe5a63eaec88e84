/*
 * Factory for success and failure results of three kinds: plain ClientResult, typed
 * ClientResult<TResponse> and stream-backed ClientStreamResult. Failure overloads that take only a
 * status code build the Error through CreateErrorOrDefault, which rejects 2xx codes and returns no
 * Error for codes below 200 or from 300 to 399.
 */
using System;
using Kontur.Api.Client.Errors;

namespace Kontur.Api.Client
{
    public static class ClientResults
    {
        /// <summary>
        /// The status code is not checked, so Success(500) yields a result whose IsSuccess is
        /// false.
        /// </summary>
        public static ClientResult Success(int statusCode, string traceId = null)
        {
            return new ClientResult(statusCode, null, traceId);
        }

        public static ClientResult Failure(Error error, int statusCode, string traceId = null)
        {
            if (error == null)
            {
                throw new ArgumentNullException(nameof(error));
            }

            return new ClientResult(statusCode, error, traceId);
        }

        public static ClientResult Failure(int statusCode, string traceId = null)
        {
            var error = CreateErrorOrDefault(statusCode);
            return new ClientResult(statusCode, error, traceId);
        }

        public static ClientResult<TResponse> Success<TResponse>(TResponse response,
            int statusCode, string traceId = null)
        {
            return new ClientResult<TResponse>(statusCode, response, traceId: traceId);
        }

        public static ClientResult<TResponse> Failure<TResponse>(Error error, int statusCode, string traceId = null)
        {
            return new ClientResult<TResponse>(statusCode, default, error, traceId);
        }

        public static ClientResult<TResponse> Failure<TResponse>(int statusCode, string traceId = null)
        {
            var error = CreateErrorOrDefault(statusCode);
            return new ClientResult<TResponse>(statusCode, default, error, traceId);
        }

        /// <summary>
        /// A non-null response is required because a successful stream result hands it out through
        /// Response.
        /// </summary>
        public static ClientStreamResult Stream(ClientStreamResponse response,
            int statusCode, string traceId = null)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            return new ClientStreamResult(statusCode, response, traceId: traceId);
        }

        public static ClientStreamResult StreamFailure(Error error, int statusCode, string traceId = null)
        {
            if (error == null)
            {
                throw new ArgumentNullException(nameof(error));
            }

            // The stream response is null, so disposing this result has nothing to release.
            return new ClientStreamResult(statusCode, null, error, traceId);
        }

        public static ClientStreamResult StreamFailure(int statusCode, string traceId = null)
        {
            var error = CreateErrorOrDefault(statusCode);
            return new ClientStreamResult(statusCode, null, error, traceId);
        }

        /// <summary>
        /// For example, 503 yields an Error with code ServiceUnavailable, 204 throws
        /// ArgumentException, and 302 yields null; a result built with that null Error and status
        /// 302 still reports IsSuccess as false because the status is outside 200–299.
        /// </summary>
        private static Error CreateErrorOrDefault(int statusCode)
        {
            if (statusCode >= 400)
            {
                return ClientError.Create(statusCode);
            }
            else if (statusCode >= 200 && statusCode < 300)
            {
                throw new ArgumentException("Status code must be not successful");
            }
            else
            {
                return default;
            }
        }
    }
}

/*
 * Converts a ClusterResult from the Vostok cluster client into the library's plain, typed and
 * streaming ClientResult shapes. Each conversion derives a status code, a trace id from response
 * headers, and an Error. The Error is null when the cluster status is Success or ReplicasExhausted
 * and the chosen response is not 4xx or 5xx. Server error bodies are read as ErrorResponse through
 * the serializer, and a typed result then reads its own body only when no error was found.
 * DisposeIgnoredReplicaResults separately releases the responses of replicas other than the one
 * that produced the result.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http.Headers;

using Kontur.Api.Client.Errors;

using Vostok.Clusterclient.Core.Model;

namespace Kontur.Api.Client.Vostok.Extensions
{
    public static class ClusterResultExtensions
    {
        /// <summary>
        /// Ignores any success body; the response content is read only when the server returned an
        /// error.
        /// </summary>
        public static ClientResult ToClientResult(this ClusterResult clusterResult, IContentSerializer serializer)
        {
            if (clusterResult == null)
            {
                throw new ArgumentNullException(nameof(clusterResult));
            }

            if (serializer == null)
            {
                throw new ArgumentNullException(nameof(serializer));
            }

            var statusCode = GetClientStatusCode(clusterResult);
            var traceId = GetTraceId(clusterResult);
            var error = GetClientErrorOrDefault(clusterResult, serializer);
            if (error != null)
            {
                return ClientResults.Failure(error, statusCode, traceId);
            }

            return ClientResults.Success(statusCode, traceId);
        }

        /// <summary>
        /// A failure can come from the cluster, from the server's error body, or from reading the
        /// success body. For example, a 200 response with no content yields the
        /// client:contentNotExists error from TryReadAs.
        /// </summary>
        public static ClientResult<TResponse> ToClientResult<TResponse>(
            this ClusterResult clusterResult,
            IContentSerializer serializer)
        {
            if (clusterResult == null)
            {
                throw new ArgumentNullException(nameof(clusterResult));
            }

            if (serializer == null)
            {
                throw new ArgumentNullException(nameof(serializer));
            }

            var statusCode = GetClientStatusCode(clusterResult);
            var traceId = GetTraceId(clusterResult);
            var error = GetClientErrorOrDefault(clusterResult, serializer);

            var responseValue = default(TResponse);
            // A 204 response skips reading, so the result succeeds with default(TResponse) instead
            // of failing on the missing body.
            if (error == null && statusCode != 204)
            {
                // TryReadAs sets error to null on success and to a deserialization or
                // missing-content Error otherwise, so the check below covers both sources.
                clusterResult.Response.TryReadAs(serializer, out responseValue, out error);
            }

            if (error != null)
            {
                return ClientResults.Failure<TResponse>(error, statusCode, traceId);
            }

            return ClientResults.Success(responseValue, statusCode, traceId);
        }

        /// <summary>
        /// The body is not read here; on success it is wrapped in a ClusterResultStream over the
        /// whole cluster result, and headers supply the metadata.
        /// </summary>
        public static ClientStreamResult ToClientStreamResult(this ClusterResult clusterResult, IContentSerializer serializer)
        {
            var statusCode = GetClientStatusCode(clusterResult);
            var traceId = GetTraceId(clusterResult);
            var error = GetClientErrorOrDefault(clusterResult, serializer);

            ClientStreamResponse clientStreamResponse = null;
            if (error == null)
            {
                var response = clusterResult.Response;
                // A missing or non-numeric Content-Length leaves contentLength at 0, since
                // long.TryParse writes 0 when it fails.
                long.TryParse(response.Headers.ContentLength, out var contentLength);
                // A missing header makes TryParse fail and leaves contentDispostion null, which
                // the null-conditional accesses below rely on.
                ContentDispositionHeaderValue.TryParse(response.Headers["Content-Disposition"], out var contentDispostion);
                // The extended filename* parameter is preferred when present and non-empty;
                // otherwise the plain filename is used. With no header at all, fileName is null.
                var fileName = string.IsNullOrEmpty(contentDispostion?.FileNameStar) ? contentDispostion?.FileName : contentDispostion?.FileNameStar;

                clientStreamResponse = new ClientStreamResponse(
                    new ClusterResultStream(clusterResult),
                    response.Headers.ContentType,
                    contentLength,
                    response.Headers.ContentEncoding,
                    fileName);
            }

            if (error != null)
            {
                return ClientResults.StreamFailure(error, statusCode, traceId);
            }

            return ClientResults.Stream(clientStreamResponse, statusCode, traceId);
        }

        /// <summary>
        /// Disposes <see cref="ClusterResult.ReplicaResults"/> own <see cref="Response"/>s,
        /// except the <see cref="Response"/> from the replica that produced the cluster result.
        /// </summary>
        /// <param name="clusterResult">The result of sending a request to the cluster.</param>
        public static void DisposeIgnoredReplicaResults(this ClusterResult clusterResult)
        {
            // Each replica result is compared with == against the replica that produced the
            // cluster result.
            var actualReplica = clusterResult.Replica;
            ReplicaResult actualResponse = null;

            foreach (var replicaResult in clusterResult.ReplicaResults)
            {
                if (replicaResult.Replica == actualReplica)
                {
                    actualResponse = replicaResult;
                }
                else
                {
                    replicaResult.Response.Dispose();
                }
            }

            // The list is cleared only after the loop has finished enumerating it, then rebuilt to
            // hold just the kept result.
            clusterResult.ReplicaResults.Clear();
            clusterResult.ReplicaResults.Add(actualResponse);
        }

        /// <summary>
        /// The X-Kontur-Trace-Id header wins, traceId is the fallback, and null is returned when
        /// neither header is present.
        /// </summary>
        private static string GetTraceId(ClusterResult result)
        {
            var headers = result.Response.Headers;

            return headers["X-Kontur-Trace-Id"] ?? headers["traceId"];
        }

        /// <summary>
        /// Only TimeExpired (504) and ReplicasNotFound (503) are synthesized. Every other status,
        /// including Throttled and ReplicasExhausted, reports the code of the response the cluster
        /// client chose.
        /// </summary>
        private static int GetClientStatusCode(this ClusterResult clusterResult)
        {
            switch (clusterResult.Status)
            {
                case ClusterResultStatus.TimeExpired:
                    return (int)HttpStatusCode.GatewayTimeout;

                case ClusterResultStatus.ReplicasNotFound:
                    return (int)HttpStatusCode.ServiceUnavailable;

                default:
                    return (int)clusterResult.Response.Code;
            }
        }

        /// <summary>
        /// For Success and ReplicasExhausted the real response decides the outcome: no error unless
        /// it is 4xx or 5xx, in which case its body is parsed. Any other status yields a synthetic
        /// Error; for example, Throttled gives code client:requestThrottled and a message naming
        /// the status.
        /// </summary>
        private static Error GetClientErrorOrDefault(ClusterResult clusterResult, IContentSerializer serializer)
        {
            switch (clusterResult.Status)
            {
                case ClusterResultStatus.Success:
                case ClusterResultStatus.ReplicasExhausted:
                    var response = clusterResult.Response;
                    if (!response.HasErrorReturnedByServer())
                    {
                        return null;
                    }

                    return ReadClientError(response, serializer);

                default:
                    return new Error
                    {
                        Code = GetClientErrorCode(clusterResult.Status),
                        Message = $"Request failed. Cluster result status: {clusterResult.Status}"
                    };
            }
        }

        /// <summary>
        /// Maps cluster statuses to client-side error codes; any status without its own case gets
        /// the generic client:error.
        /// </summary>
        private static string GetClientErrorCode(ClusterResultStatus status)
        {
            switch (status)
            {
                case ClusterResultStatus.ReplicasNotFound:
                case ClusterResultStatus.ReplicasExhausted:
                    return "client:serviceUnavailable";

                case ClusterResultStatus.Throttled:
                    return "client:requestThrottled";

                case ClusterResultStatus.TimeExpired:
                    return "client:requestTimeout";

                default:
                    return "client:error";
            }
        }

        private static Error ReadClientError(Response response, IContentSerializer serializer)
        {
            // If the body parses but carries no Error, an Unknown error is substituted. If parsing
            // fails, the Error produced by TryReadAs is returned instead.
            if (response.TryReadAs<ErrorResponse>(serializer, out var errorResponse, out var error))
            {
                error = errorResponse.Error ?? new Error
                {
                    Code = ErrorCodes.Unknown,
                    Message = $"An error is not present in the {nameof(ErrorResponse)}"
                };
            }

            return error;
        }
    }
}

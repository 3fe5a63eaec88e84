/*
 * Exception for an unsuccessful client result that keeps the status code and trace id next to the
 * Error held by ClientException. Its message is built before the base constructor runs and is
 * never null, so the base class's fallback message is not used.
 */
using System;
using System.Text;
using Kontur.Api.Client.Errors;

namespace Kontur.Api.Client
{
    public class ClientResultException : ClientException
    {
        public ClientResultException(
            int statusCode,
            Error error = null,
            string traceId = null)
            : base(GetExceptionMessage(statusCode, error, traceId), error)
        {
            StatusCode = statusCode;
            TraceId = traceId;
        }

        [Obsolete]
        public ClientResultException(
            Error error,
            int statusCode,
            string traceId = null)
            : this(statusCode, error, traceId)
        {
        }

        public int StatusCode { get; }

        /// <summary>
        /// Идентификатор трассировки.
        /// </summary>
        public string TraceId { get; }

        /// <summary>
        /// Appends only the parts that are present; for example, status 404 with trace id t1 and no
        /// error gives "Response status code: 404. TraceId: t1".
        /// </summary>
        private static string GetExceptionMessage(int statusCode, Error error, string traceId)
        {
            var builder = new StringBuilder()
                .Append("Response status code: ").Append(statusCode);

            if (error != null)
            {
                builder.Append(". Error: ").Append(error);
            }
            
            if (traceId != null)
            {
                builder.Append(". TraceId: ").Append(traceId);
            }

            return builder.ToString();
        }
    }
}

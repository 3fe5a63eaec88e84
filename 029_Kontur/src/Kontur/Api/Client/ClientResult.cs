using System;
using Kontur.Api.Client.Errors;

namespace Kontur.Api.Client
{
    /// <summary>
    /// Результат клиента без данных.
    /// </summary>
    public class ClientResult
    {
        /// <summary>
        /// A non-null error makes the result a failure even with a 2xx status.
        /// </summary>
        public ClientResult(
            int statusCode,
            Error error = null,
            string traceId = null)
        {
            StatusCode = statusCode;
            TraceId = traceId;
            Error = error;
        }

        [System.Obsolete("Use ClientResults.Success()")]
        public ClientResult(
            int statusCode,
            string traceId = null)
            : this(statusCode, null, traceId)
        {
        }

        [System.Obsolete("Use ClientResults.Failure()")]
        public ClientResult(
            Error error,
            int statusCode,
            string traceId = null)
            : this(statusCode, null, traceId)
        {
            // Error is set after chaining so a null error is rejected here; the chained
            // constructor stores null first.
            Error = error ?? throw new ArgumentNullException(nameof(error));
        }

        /// <summary>
        /// Код статуса запроса.
        /// </summary>
        public int StatusCode { get; }

        /// <summary>
        /// Ошибка.
        /// </summary>
        public Error Error { get; }

        /// <summary>
        /// Проверка ошибок.
        /// </summary>
        public bool IsSuccess => Error == null && StatusCode >= 200 && StatusCode < 300;

        /// <summary>
        /// Проверка ошибок.
        /// </summary>
        [System.Obsolete("Use IsSuccess instead")]
        public bool IsSuccessStatusCode => StatusCode >= 200 && StatusCode < 300;

        /// <summary>
        /// Идентификатор трассировки.
        /// </summary>
        public string TraceId { get; }

        /// <summary>
        /// Проверяет ответ на успешное состояние и выбрасывает исключение.
        /// </summary>
        public void EnsureSuccess()
        {
            // Fails on any error, or on a status outside 200–299, such as a 3xx with no error.
            if (!IsSuccess)
            {
                throw new ClientResultException(StatusCode, Error, TraceId);
            }
        }

        /// <summary>
        /// Проверяет ответ на успешное состояние и выбрасывает исключение.
        /// </summary>
        [System.Obsolete("Use EnsureSuccess instead")]
        public void EnsureSuccessStatusCode()
        {
            // Checks only the status, so a 2xx result that carries an error passes here.
            if (!IsSuccessStatusCode)
            {
                throw new ClientResultException(StatusCode, Error, TraceId);
            }
        }
    }
}

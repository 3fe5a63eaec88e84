/*
 * Extends the untyped operation result with a business payload that can be read only after
 * success. Static factories build success and error results, and error results hold
 * default(TResponse). An internal constructor re-wraps another result's status, code and errors
 * around a new payload, and the AsResult extension uses it to change the payload type.
 */
using System.Collections.Generic;

namespace Portal.Common
{
    /// <summary>
    /// Результат операции в API Порталов
    /// </summary>
    /// <typeparam name="TResponse">Тип ответа, обрабатываемый сервисом</typeparam>
    public sealed class OperationResult<TResponse> : OperationResult
    {
        private readonly TResponse response;

        /// <summary>
        /// Copies status, HTTP code and service error details from result, so a failure keeps its
        /// details when it is re-typed.
        /// </summary>
        internal OperationResult(OperationResult result, TResponse response)
            : base(result.Status, result.ServiceResponseCode, result.ServiceErrorStatus, result.ServiceErrorMessages)
        {
            this.response = response;
        }

        private OperationResult(
            OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages, TResponse response)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
        }

        public static OperationResult<TResponse> CreateSuccessful(int responseCode, TResponse response)
        {
            return new OperationResult<TResponse>(OperationStatus.Success, responseCode, null, null, response);
        }

        /// <summary>
        /// Hides the base factory so that callers get a typed result; the payload stays
        /// default(TResponse).
        /// </summary>
        public new static OperationResult<TResponse> CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return new OperationResult<TResponse>(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, default(TResponse));
        }

        public new static OperationResult<TResponse> CreateError(OperationStatus status, int? responseCode = null)
        {
            return new OperationResult<TResponse>(status, responseCode, null, null, default(TResponse));
        }
        
        /// <summary>
        /// Бизнесовый ответ, полученный от API Порталов
        /// </summary>
        /// <exception cref="PortalClientException">Если в результате есть ошибка</exception>
        public TResponse Response
        {
            get
            {
                // A non-successful result throws PortalClientException here instead of returning
                // the default payload.
                EnsureSuccess();
                return response;
            }
        }

        internal OperationResult WithoutResponse => this;
    }
}

/*
 * Response wrapper from the networking layer holding a status, a value and error text. Success
 * means any 2xx status, so 201 or 204 count, unlike PaymentsApiResult, which accepts only 200.
 */
using System;
using System.Net;
using System.Net.Http;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation
{
    public class ApiResponse<TResult>
    {
        public HttpStatusCode HttpStatusCode { get; set; }
        public TResult Value { get; set; }
        public string ErrorMessage { get; set; } = "";
        public bool Success => HttpStatusCode.IsSuccess();

        /// <summary>
        /// Set only by the three-argument Failure. When set, EnsuredValue throws it instead of a
        /// new Exception built from ErrorMessage.
        /// </summary>
        private Exception failureException;

        public TResult EnsuredValue
        {
            get
            {
                if (!Success)
                    throw failureException ?? new Exception(ErrorMessage);
                return Value;
            }
        }

        /// <summary>
        /// Keeps the status as given rather than forcing it to 200.
        /// </summary>
        public static ApiResponse<TResult> Ok(TResult value, HttpStatusCode httpStatus)
        {
            return new ApiResponse<TResult>
            {
                HttpStatusCode = httpStatus,
                Value = value
            };
        }

        public static ApiResponse<TResult> Failure(HttpStatusCode httpStatus, string errorMessage)
        {
            return new ApiResponse<TResult>
            {
                HttpStatusCode = httpStatus,
                ErrorMessage = errorMessage
            };
        }

        public static ApiResponse<TResult> Failure(HttpStatusCode httpStatus, string errorMessage, Exception exception)
        {
            return new ApiResponse<TResult>
            {
                HttpStatusCode = httpStatus,
                ErrorMessage = errorMessage,
                failureException = exception,
            };
        }
    }
}

/*
 * Status-only response without a value. As in ApiResponse, success is any 2xx code. Instances come
 * only from Ok, which keeps the given status, or from Failure, which also sets an error message.
 */
using System.Net;
using System.Net.Http;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation
{
    internal class SimpleApiResponse
    {
        public HttpStatusCode HttpStatusCode { get; set; }
        public string ErrorMessage { get; set; } = "";

        public bool Success => HttpStatusCode.IsSuccess();

        private SimpleApiResponse()
        {
        }

        public static SimpleApiResponse Ok(HttpStatusCode httpStatus)
        {
            return new SimpleApiResponse { HttpStatusCode = httpStatus };
        }

        public static SimpleApiResponse Failure(HttpStatusCode httpStatus, string errorMessage)
        {
            return new SimpleApiResponse
            {
                HttpStatusCode = httpStatus,
                ErrorMessage = errorMessage
            };
        }
    }
}

/*
 * Turns a numeric status into an Error named after the HttpStatusCode member; for example, 404
 * gives code NotFound and message "Unexpected HTTP status 404 NotFound".
 */
using System.Net;
using Kontur.Api.Client.Errors;

namespace Kontur.Api.Client
{
    internal static class ClientError
    {
        public static Error Create(int statusCode)
        {
            var reason = ((HttpStatusCode)statusCode).ToString();

            return new Error
            {
                Code = reason,
                Message = $"Unexpected HTTP status {statusCode} {reason}",
            };
        }
    }
}

/*
 * A plain holder for a response's raw body bytes, headers and HTTP status code.
 */
using System.Net;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    public class ApiResponse
    {
        public byte[] Body { get; set; }
        public WebHeaderCollection Headers { get; set; }
        public HttpStatusCode StatusCode { get; set; }
    }
}

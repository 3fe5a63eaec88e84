/*
 * Carries HTTP failures as result errors that keep the response code alongside the inherited id
 * and message.
 */
using Vostok.Clusterclient.Core.Model;
using Kontur.IDevOps.Core.Result;

namespace Normativ.PublicApi.Client.Core.CoreClient
{
    internal class ErrorResponse
    {
        public string Message { get; set; }
    }

    public class HttpResultError : ResultError
    {
        public HttpResultError(ResponseCode code, string id, string message) : base(id, message) =>
            ResponseCode = code;

        /// <summary>
        /// Leaves the id null, for errors that carry only a message.
        /// </summary>
        public HttpResultError(ResponseCode code, string message) : this(code, null, message)
        {
        }

        public ResponseCode ResponseCode { get; }

        /// <summary>
        /// Lets callers write var (code, id, message) = error.
        /// </summary>
        public void Deconstruct(out ResponseCode responseCode, out string id, out string message)
        {
            responseCode = ResponseCode;
            id = Id;
            message = Message;
        }

        /// <summary>
        /// Prefixes the response code to the base text.
        /// </summary>
        public override string ToString() => $"{nameof(ResponseCode)}: {ResponseCode}, {base.ToString()}";
    }
}

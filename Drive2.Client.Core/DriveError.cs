/*
 * An error from the Drive2 service, or one built without a response. ToString gives for example
 * "NotFound (404): text", which becomes the Drive2ClientException message.
 */
namespace Drive2.Client.Core
{
    public class DriveError
    {
        public DriveError(string message, ErrorStatus status, int code)
        {
            Message = message;
            Status = status;
            Code = code;
        }

        public string Message { get; }

        public ErrorStatus Status { get; }

        /// <summary>
        /// HTTP code of the response, 0 when there was none.
        /// </summary>
        public int Code { get; }

        public override string ToString() => $"{Status} ({Code}): {Message}";
    }

    /// <summary>
    /// Entities maps the named 4xx codes to their own values, any 5xx to ServerError, and the rest
    /// to Unknown.
    /// </summary>
    public enum ErrorStatus
    {
        Unknown,
        EmptyContent,
        BadRequest,
        Unauthorized,
        Forbidden,
        NotFound,
        Conflict,
        PreconditionFailed,
        ServerError,
    }
}

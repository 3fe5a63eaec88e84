/*
 * Holds the known error code strings as static read-only properties, each with a value equal to
 * its property name, so codes can be compared as plain strings.
 */
namespace Kontur.Api.Client.Errors
{
    public class ErrorCodes
    {
        /// <summary>
        /// Unknown is the fallback code the formatter prints when an error or its code is null.
        /// </summary>
        public static string Unknown { get; } = "Unknown";
        public static string InternalServerError { get; } = "InternalServerError";
        public static string NotImplemented { get; } = "NotImplemented";
        public static string ServiceUnavailable { get; } = "ServiceUnavailable";
        public static string NotFound { get; } = "NotFound";
        public static string BadRequest { get; } = "BadRequest";
        public static string UnprocessableEntity { get; } = "UnprocessableEntity";
        public static string Unauthorized { get; } = "Unauthorized";
        public static string Forbidden { get; } = "Forbidden";
        public static string NotAcceptable { get; } = "NotAcceptable";
        public static string Conflict { get; } = "Conflict";
        public static string UnsupportedMediaType { get; } = "UnsupportedMediaType";
    }
}

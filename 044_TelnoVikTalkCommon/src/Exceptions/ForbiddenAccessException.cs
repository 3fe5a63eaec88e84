/*
 * Defines a forbidden-access exception as a subclass of TalkExceptionBase. Its constructors only
 * forward their arguments to the matching base constructor and add no state. Overloads combine an
 * optional UI error code, an optional UI detail map, a UI message, an explicit or defaulted log
 * severity, and a log message template with positional parameters. One overload also carries an
 * inner exception. When the severity is left out, the error-code overloads pass LogLevel.Trace and
 * the message-only overload passes LogLevel.Warning.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions
{
    public class ForbiddenAccessException : TalkExceptionBase
    {
        public ForbiddenAccessException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        /// <summary>
        /// The one overload here that forwards a causing exception to the base; it takes an error
        /// code but no detail map.
        /// </summary>
        public ForbiddenAccessException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity,
            Exception? innerException,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, innerException, logMessageTemplate, logMessageParameters)
        {
        }

        public ForbiddenAccessException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        /// <summary>
        /// Without an error code, only the message, the severity and the log template reach the
        /// base.
        /// </summary>
        public ForbiddenAccessException(
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public ForbiddenAccessException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
        {
        }

        public ForbiddenAccessException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiMessage, logSeverity)
        {
        }

        public ForbiddenAccessException(
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiMessage, logSeverity)
        {
        }

        /// <summary>
        /// No severity is given, so this error-code path defaults to LogLevel.Trace.
        /// </summary>
        public ForbiddenAccessException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage)
                : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace)
        {
        }

        public ForbiddenAccessException(
            ErrorCode? uiErrorCode,
            string? uiMessage)
                : base(uiErrorCode, uiMessage, LogLevel.Trace)
        {
        }

        /// <summary>
        /// Only the UI message is supplied, and the base gets LogLevel.Warning.
        /// </summary>
        public ForbiddenAccessException(
            string? uiMessage)
                : base(uiMessage, LogLevel.Warning)
        {
        }
    }
}

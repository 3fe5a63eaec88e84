/*
 * Defines a conflict exception as a subclass of TalkExceptionBase. Its constructors only forward
 * their arguments to the matching base constructor and hold no state of their own. Overloads
 * differ in whether they take a UI error code, a UI detail map, an explicit log severity, and a
 * log message template with positional parameters; none here takes an inner exception. When the
 * severity is left out, the error-code overloads pass LogLevel.Trace and the message-only overload
 * passes LogLevel.Warning.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions
{
    public class ConflictException : TalkExceptionBase
    {
        public ConflictException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public ConflictException(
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
        public ConflictException(
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public ConflictException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
        {
        }

        public ConflictException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiMessage, logSeverity)
        {
        }

        public ConflictException(
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiMessage, logSeverity)
        {
        }

        /// <summary>
        /// No severity is given, so this error-code path defaults to LogLevel.Trace.
        /// </summary>
        public ConflictException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage)
                : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace)
        {
        }

        public ConflictException(
            ErrorCode? uiErrorCode,
            string? uiMessage)
                : base(uiErrorCode, uiMessage, LogLevel.Trace)
        {
        }

        /// <summary>
        /// Only the UI message is supplied, and the base gets LogLevel.Warning.
        /// </summary>
        public ConflictException(
            string? uiMessage)
                : base(uiMessage, LogLevel.Warning)
        {
        }
    }
}

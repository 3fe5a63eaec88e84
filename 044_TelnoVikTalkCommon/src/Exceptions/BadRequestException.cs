/*
 * Defines a bad-request exception as a thin subclass of TalkExceptionBase. Each constructor passes
 * its arguments straight to the matching base constructor and adds no state or logic of its own.
 * Callers pick an overload by what they have: an optional UI error code, an optional UI detail
 * map, a UI message, a log severity, an optional inner exception, and a log message template with
 * positional parameters. Overloads that leave out the severity fill it in: those taking an error
 * code pass LogLevel.Trace, and the message-only one passes LogLevel.Warning.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions
{
    public class BadRequestException : TalkExceptionBase
    {
        public BadRequestException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        /// <summary>
        /// Same as the overload above, but also forwards the causing exception to the base as
        /// innerException.
        /// </summary>
        public BadRequestException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity,
            Exception? innerException,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, innerException, logMessageTemplate, logMessageParameters)
        {
        }

        public BadRequestException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity,
            Exception? innerException,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, innerException, logMessageTemplate, logMessageParameters)
        {
        }

        public BadRequestException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        /// <summary>
        /// Takes no UI error code, so only the message, the severity and the log template reach the
        /// base.
        /// </summary>
        public BadRequestException(
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        /// <summary>
        /// Explicit severity with a detail map but no log template, so the base receives no
        /// template or parameters.
        /// </summary>
        public BadRequestException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
        {
        }

        public BadRequestException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiMessage, logSeverity)
        {
        }

        public BadRequestException(
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiMessage, logSeverity)
        {
        }

        /// <summary>
        /// With no severity argument, error-code overloads such as this one pass LogLevel.Trace to
        /// the base.
        /// </summary>
        public BadRequestException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage)
                : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace)
        {
        }

        public BadRequestException(
            ErrorCode? uiErrorCode,
            string? uiMessage)
                : base(uiErrorCode, uiMessage, LogLevel.Trace)
        {
        }

        /// <summary>
        /// The bare-message overload is the only one here that defaults to LogLevel.Warning rather
        /// than Trace.
        /// </summary>
        public BadRequestException(
            string? uiMessage)
                : base(uiMessage, LogLevel.Warning)
        {
        }
    }
}

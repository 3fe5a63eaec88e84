/*
 * Defines an already-exists exception as a subclass of TalkExceptionBase. Its constructors forward
 * every argument to the matching base constructor and add no behaviour. Overloads combine an
 * optional UI error code, an optional UI detail map, a UI message, and optionally an explicit log
 * severity with a log message template and positional parameters; none takes an inner exception.
 * When the severity is left out, the error-code overloads pass LogLevel.Trace and the bare-message
 * overload passes LogLevel.Debug.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions
{
    public class EntityAlreadyExistsException : TalkExceptionBase
    {
        public EntityAlreadyExistsException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public EntityAlreadyExistsException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public EntityAlreadyExistsException(
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        /// <summary>
        /// Explicit severity with a detail map but no log template passed to the base.
        /// </summary>
        public EntityAlreadyExistsException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
        {
        }

        public EntityAlreadyExistsException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiMessage, logSeverity)
        {
        }

        public EntityAlreadyExistsException(
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiMessage, logSeverity)
        {
        }

        /// <summary>
        /// No severity is given, so this error-code path defaults to LogLevel.Trace.
        /// </summary>
        public EntityAlreadyExistsException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage)
                : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace)
        {
        }

        public EntityAlreadyExistsException(
            ErrorCode? uiErrorCode,
            string? uiMessage)
                : base(uiErrorCode, uiMessage, LogLevel.Trace)
        {
        }

        /// <summary>
        /// Unlike most sibling exceptions in this namespace, the bare-message overload passes
        /// LogLevel.Debug rather than Warning.
        /// </summary>
        public EntityAlreadyExistsException(
            string? uiMessage)
                : base(uiMessage, LogLevel.Debug)
        {
        }
    }
}

/*
 * Defines an exception for internal business-logic failures as a subclass of TalkExceptionBase.
 * Its constructors only forward their arguments to the matching base constructor and hold no
 * state. Overloads combine an optional UI error code, an optional UI detail map, a UI message, and
 * optionally an explicit log severity with a log message template and positional parameters; none
 * takes an inner exception. When the severity is left out, the error-code overloads pass
 * LogLevel.Trace and the message-only overload passes LogLevel.Warning.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions
{
    public class InternalBusinessLogicErrorException : TalkExceptionBase
    {
        public InternalBusinessLogicErrorException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public InternalBusinessLogicErrorException(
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
        public InternalBusinessLogicErrorException(
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public InternalBusinessLogicErrorException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
        {
        }

        public InternalBusinessLogicErrorException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiMessage, logSeverity)
        {
        }

        public InternalBusinessLogicErrorException(
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiMessage, logSeverity)
        {
        }

        /// <summary>
        /// No severity is given, so this error-code path defaults to LogLevel.Trace.
        /// </summary>
        public InternalBusinessLogicErrorException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage)
                : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace)
        {
        }

        public InternalBusinessLogicErrorException(
            ErrorCode? uiErrorCode,
            string? uiMessage)
                : base(uiErrorCode, uiMessage, LogLevel.Trace)
        {
        }

        /// <summary>
        /// Only the UI message is supplied, and the base gets LogLevel.Warning.
        /// </summary>
        public InternalBusinessLogicErrorException(
            string? uiMessage)
                : base(uiMessage, LogLevel.Warning)
        {
        }
    }
}

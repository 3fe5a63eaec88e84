/*
 * Defines a payment-required exception as a subclass of TalkExceptionBase. Its constructors only
 * forward their arguments to the matching base constructor and keep no state. The log-template
 * overloads declare the parameter array itself as nullable, so a caller may pass null for it. That
 * null is handed to the base unchanged. When the severity is left out, the error-code overloads
 * pass LogLevel.Trace and the message-only overload passes LogLevel.Information.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions
{
    public class PaymentRequiredException : TalkExceptionBase
    {
        /// <summary>
        /// The nullable params array is passed to the base as given, including when it is null.
        /// </summary>
        public PaymentRequiredException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[]? logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public PaymentRequiredException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[]? logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public PaymentRequiredException(
            string? uiMessage,
            LogLevel logSeverity,
            string logMessageTemplate,
            params object?[]? logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
        {
        }

        public PaymentRequiredException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
        {
        }

        public PaymentRequiredException(
            ErrorCode? uiErrorCode,
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiErrorCode, uiMessage, logSeverity)
        {
        }

        public PaymentRequiredException(
            string? uiMessage,
            LogLevel logSeverity)
                : base(uiMessage, logSeverity)
        {
        }

        /// <summary>
        /// No severity is given, so this error-code path defaults to LogLevel.Trace.
        /// </summary>
        public PaymentRequiredException(
            ErrorCode? uiErrorCode,
            Dictionary<string, object>? uiErrorDetails,
            string? uiMessage)
                : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace)
        {
        }

        public PaymentRequiredException(
            ErrorCode? uiErrorCode,
            string? uiMessage)
                : base(uiErrorCode, uiMessage, LogLevel.Trace)
        {
        }

        /// <summary>
        /// Unlike most sibling exceptions, the bare-message overload passes LogLevel.Information
        /// rather than Warning.
        /// </summary>
        public PaymentRequiredException(
            string? uiMessage)
                : base(uiMessage, LogLevel.Information)
        {
        }
    }
}

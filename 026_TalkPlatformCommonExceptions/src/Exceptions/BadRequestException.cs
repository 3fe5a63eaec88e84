/*
 * Defines an exception type that derives from TalkExceptionBase. Each constructor passes its
 * arguments unchanged to the base constructor of the same shape and adds no state of its own. The
 * overloads differ in whether they carry an error code, a details dictionary, an explicit log
 * severity, an inner exception, and a log message template with parameters. Where no severity is
 * given, the shorter overloads supply a fixed one.
 */
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Exceptions.ErrorCodes;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public class BadRequestException : TalkExceptionBase {
    public BadRequestException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    /// <summary>
    /// This is the only overload here that takes an inner exception. It sits before the template so
    /// the params array can stay last.
    /// </summary>
    public BadRequestException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity, System.Exception innerException, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, innerException, logMessageTemplate, logMessageParameters) {
    }

    public BadRequestException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public BadRequestException(string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public BadRequestException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity) {
    }

    public BadRequestException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiMessage, logSeverity) {
    }

    public BadRequestException(string uiMessage, LogLevel logSeverity) : base(uiMessage, logSeverity) {
    }

    /// <summary>
    /// When severity is omitted, overloads given an error code log at Trace, while the message-only
    /// overload at the end uses Warning.
    /// </summary>
    public BadRequestException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage) : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace) {
    }

    public BadRequestException(ErrorCode uiErrorCode, string uiMessage) : base(uiErrorCode, uiMessage, LogLevel.Trace) {
    }

    public BadRequestException(string uiMessage) : base(uiMessage, LogLevel.Warning) {
    }
}

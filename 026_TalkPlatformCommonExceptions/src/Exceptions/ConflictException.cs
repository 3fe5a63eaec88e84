/*
 * Defines an exception type derived from TalkExceptionBase. Every constructor forwards its
 * arguments straight to the matching base constructor and adds nothing of its own. The overloads
 * cover combinations of error code, details dictionary, message, log severity and an optional log
 * template with params arguments. None of them takes an inner exception.
 */
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Exceptions.ErrorCodes;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public class ConflictException : TalkExceptionBase {
    public ConflictException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public ConflictException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public ConflictException(string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public ConflictException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity) {
    }

    public ConflictException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiMessage, logSeverity) {
    }

    public ConflictException(string uiMessage, LogLevel logSeverity) : base(uiMessage, logSeverity) {
    }

    /// <summary>
    /// When severity is omitted, passing an error code selects Trace. The plain-message overload
    /// below falls back to Warning instead.
    /// </summary>
    public ConflictException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage) : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace) {
    }

    public ConflictException(ErrorCode uiErrorCode, string uiMessage) : base(uiErrorCode, uiMessage, LogLevel.Trace) {
    }

    public ConflictException(string uiMessage) : base(uiMessage, LogLevel.Warning) {
    }
}

/*
 * Defines an exception type derived from TalkExceptionBase. Its constructors pass every argument
 * on to the base constructor of the same shape and add nothing. The overloads vary by error code,
 * details dictionary, explicit log severity, inner exception, and log template with params values.
 * The shorter forms supply a default severity.
 */
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Exceptions.ErrorCodes;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public class NotFoundException : TalkExceptionBase {
    public NotFoundException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    /// <summary>
    /// This variant carries an inner exception. It is placed ahead of the template so the params
    /// array can remain the last parameter.
    /// </summary>
    public NotFoundException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity, System.Exception innerException, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, innerException, logMessageTemplate, logMessageParameters) {
    }

    public NotFoundException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public NotFoundException(string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public NotFoundException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity) {
    }

    public NotFoundException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiMessage, logSeverity) {
    }

    public NotFoundException(string uiMessage, LogLevel logSeverity) : base(uiMessage, logSeverity) {
    }

    /// <summary>
    /// When no severity is passed, an error code selects Trace, while the message-only overload at
    /// the end picks Warning.
    /// </summary>
    public NotFoundException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage) : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace) {
    }

    public NotFoundException(ErrorCode uiErrorCode, string uiMessage) : base(uiErrorCode, uiMessage, LogLevel.Trace) {
    }

    public NotFoundException(string uiMessage) : base(uiMessage, LogLevel.Warning) {
    }
}

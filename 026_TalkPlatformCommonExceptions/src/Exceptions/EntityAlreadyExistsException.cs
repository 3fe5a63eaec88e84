/*
 * Declares an exception type on top of TalkExceptionBase. Its constructors only relay their
 * arguments to the base constructor with the same parameter list and keep no extra state. The
 * overloads vary by error code, details dictionary, log severity and a log template with params
 * values; no overload accepts an inner exception.
 */
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Exceptions.ErrorCodes;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public class EntityAlreadyExistsException : TalkExceptionBase {
    public EntityAlreadyExistsException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public EntityAlreadyExistsException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public EntityAlreadyExistsException(string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public EntityAlreadyExistsException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity) {
    }

    public EntityAlreadyExistsException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiMessage, logSeverity) {
    }

    public EntityAlreadyExistsException(string uiMessage, LogLevel logSeverity) : base(uiMessage, logSeverity) {
    }

    /// <summary>
    /// Overloads that take an error code but no severity log at Trace.
    /// </summary>
    public EntityAlreadyExistsException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage) : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace) {
    }

    public EntityAlreadyExistsException(ErrorCode uiErrorCode, string uiMessage) : base(uiErrorCode, uiMessage, LogLevel.Trace) {
    }

    /// <summary>
    /// The message-only overload logs at Debug, which is lower than the Warning default that most
    /// sibling exception types here use for the same overload.
    /// </summary>
    public EntityAlreadyExistsException(string uiMessage) : base(uiMessage, LogLevel.Debug) {
    }
}

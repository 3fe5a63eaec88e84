/*
 * Defines an exception type that extends TalkExceptionBase purely through forwarding constructors.
 * Each one hands its arguments to the base constructor of the same form without storing anything
 * itself. The overloads choose among error code, details dictionary, explicit log severity and a
 * log template with params arguments. There is no inner-exception variant.
 */
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Exceptions.ErrorCodes;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public class ExternalServiceErrorException : TalkExceptionBase {
    public ExternalServiceErrorException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public ExternalServiceErrorException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public ExternalServiceErrorException(string uiMessage, LogLevel logSeverity, string logMessageTemplate, params object[] logMessageParameters) : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters) {
    }

    public ExternalServiceErrorException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity) {
    }

    public ExternalServiceErrorException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity) : base(uiErrorCode, uiMessage, logSeverity) {
    }

    public ExternalServiceErrorException(string uiMessage, LogLevel logSeverity) : base(uiMessage, logSeverity) {
    }

    /// <summary>
    /// With an error code but no severity, the overloads pass Trace.
    /// </summary>
    public ExternalServiceErrorException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage) : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace) {
    }

    public ExternalServiceErrorException(ErrorCode uiErrorCode, string uiMessage) : base(uiErrorCode, uiMessage, LogLevel.Trace) {
    }

    /// <summary>
    /// A message alone is logged at Warning.
    /// </summary>
    public ExternalServiceErrorException(string uiMessage) : base(uiMessage, LogLevel.Warning) {
    }
}

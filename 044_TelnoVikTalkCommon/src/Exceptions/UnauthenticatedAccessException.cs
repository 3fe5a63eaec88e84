/*
 * Holds nothing beyond TalkExceptionBase. Its constructors pass their arguments straight to the
 * base overload with matching parameters, so callers catch it by type while the base builds its UI
 * and log data.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions;

public class UnauthenticatedAccessException : TalkExceptionBase
{
    public UnauthenticatedAccessException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    public UnauthenticatedAccessException(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    /// <summary>
    /// With no code argument, the base stores a null UiErrorCode, and the template and parameters
    /// supply the log text.
    /// </summary>
    public UnauthenticatedAccessException(
        string uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    public UnauthenticatedAccessException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity)
        : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
    {
    }

    public UnauthenticatedAccessException(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity)
        : base(uiErrorCode, uiMessage, logSeverity)
    {
    }

    public UnauthenticatedAccessException(
        string uiMessage,
        LogLevel logSeverity)
        : base(uiMessage, logSeverity)
    {
    }

    /// <summary>
    /// Each overload here that lacks a severity falls to the base default of Trace, and uiMessage
    /// also serves as the log template.
    /// </summary>
    public UnauthenticatedAccessException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage)
        : base(uiErrorCode, uiErrorDetails, uiMessage)
    {
    }

    public UnauthenticatedAccessException(
        ErrorCode uiErrorCode,
        string? uiMessage)
        : base(uiErrorCode, uiMessage)
    {
    }
}

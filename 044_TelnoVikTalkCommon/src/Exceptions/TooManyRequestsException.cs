/*
 * Adds no state of its own. Each constructor forwards unchanged to the TalkExceptionBase overload
 * of the same shape, so this class differs from its siblings only by its type. Its UI and logging
 * data all come from the base.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions;

public class TooManyRequestsException : TalkExceptionBase
{
    public TooManyRequestsException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    public TooManyRequestsException(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    /// <summary>
    /// Takes no error code, so UiErrorCode is null. The message is declared non-nullable here,
    /// although the base accepts null.
    /// </summary>
    public TooManyRequestsException(
        string uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    public TooManyRequestsException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity)
        : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
    {
    }

    public TooManyRequestsException(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity)
        : base(uiErrorCode, uiMessage, logSeverity)
    {
    }

    public TooManyRequestsException(
        string uiMessage,
        LogLevel logSeverity)
        : base(uiMessage, logSeverity)
    {
    }

    /// <summary>
    /// With no severity, these two overloads reach the base default of Trace and log uiMessage as
    /// the template.
    /// </summary>
    public TooManyRequestsException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage)
        : base(uiErrorCode, uiErrorDetails, uiMessage)
    {
    }

    public TooManyRequestsException(
        ErrorCode uiErrorCode,
        string? uiMessage)
        : base(uiErrorCode, uiMessage)
    {
    }

    /// <summary>
    /// Unlike the other severity-less overloads, this one logs at Warning rather than Trace, and it
    /// also leaves the code null.
    /// </summary>
    public TooManyRequestsException(
        string uiMessage)
        : base(uiMessage, LogLevel.Warning)
    {
    }
}

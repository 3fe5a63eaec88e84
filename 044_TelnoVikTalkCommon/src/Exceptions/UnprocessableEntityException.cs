/*
 * A TalkExceptionBase subtype with no members of its own. Every constructor relays its arguments
 * to the base overload of identical shape, so only the exception type sets it apart. Codes,
 * details, messages and log settings are kept and reported by the base.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common.Exceptions;

public class UnprocessableEntityException : TalkExceptionBase
{
    public UnprocessableEntityException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    public UnprocessableEntityException(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiErrorCode, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    /// <summary>
    /// No code is accepted, so UiErrorCode ends up null. The log text comes from the explicit
    /// template and parameters.
    /// </summary>
    public UnprocessableEntityException(
        string uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    public UnprocessableEntityException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity)
        : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
    {
    }

    public UnprocessableEntityException(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity)
        : base(uiErrorCode, uiMessage, logSeverity)
    {
    }

    public UnprocessableEntityException(
        string uiMessage,
        LogLevel logSeverity)
        : base(uiMessage, logSeverity)
    {
    }

    /// <summary>
    /// Omitting severity here means the base logs at Trace, using uiMessage as both the UI and the
    /// log text.
    /// </summary>
    public UnprocessableEntityException(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage)
        : base(uiErrorCode, uiErrorDetails, uiMessage)
    {
    }

    public UnprocessableEntityException(
        ErrorCode uiErrorCode,
        string? uiMessage)
        : base(uiErrorCode, uiMessage)
    {
    }

    /// <summary>
    /// This is the only overload without a severity that picks Warning over Trace. It also leaves
    /// UiErrorCode null.
    /// </summary>
    public UnprocessableEntityException(
        string uiMessage)
        : base(uiMessage, LogLevel.Warning)
    {
    }
}

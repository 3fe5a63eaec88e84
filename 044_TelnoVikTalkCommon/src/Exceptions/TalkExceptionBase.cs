/*
 * Base for the library's exceptions, which carry two views of one failure. The UI view is an error
 * code, optional details and a message, and that message also becomes Exception.Message. The log
 * view is a severity, a message template and its parameters. Each shorter constructor chains down
 * to the first, filling missing parts with null, an empty array or a default severity. Each
 * instance gets a new GUID Id, which AddLogRecordInfoTo writes into a LogRecordBuilder along with
 * the template, code and details.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using TelnoVik.Talk.Common.Log;

namespace TelnoVik.Talk.Common.Exceptions;

public abstract class TalkExceptionBase : ApplicationException
{
    /// <summary>
    /// This is the only constructor that assigns state. uiMessage and innerException go to
    /// ApplicationException, so Message holds the UI text and not the log template.
    /// </summary>
    protected TalkExceptionBase(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity,
        Exception? innerException,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : base(uiMessage, innerException)
    {
        UiErrorCode = uiErrorCode;
        UiErrorDetails = uiErrorDetails;

        LogSeverity = logSeverity;
        LogMessageTemplate = logMessageTemplate;
        LogMessageParameters = logMessageParameters;
    }

    protected TalkExceptionBase(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : this(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, null, logMessageTemplate, logMessageParameters)
    {
    }

    protected TalkExceptionBase(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity,
        Exception innerException,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : this(uiErrorCode, null, uiMessage, logSeverity, innerException, logMessageTemplate, logMessageParameters)
    {
    }

    protected TalkExceptionBase(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : this(uiErrorCode, null, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    /// <summary>
    /// Overloads without a code pass null, so UiErrorCode stays null.
    /// </summary>
    protected TalkExceptionBase(
        string? uiMessage,
        LogLevel logSeverity,
        string logMessageTemplate,
        params object[] logMessageParameters)
        : this(null, uiMessage, logSeverity, logMessageTemplate, logMessageParameters)
    {
    }

    /// <summary>
    /// With no template given, the UI message doubles as the log template with no parameters, and
    /// severity defaults to Trace unless a level is passed.
    /// </summary>
    protected TalkExceptionBase(
        ErrorCode uiErrorCode,
        Dictionary<string, object>? uiErrorDetails,
        string? uiMessage,
        LogLevel logSeverity = LogLevel.Trace)
        : this(uiErrorCode, uiErrorDetails, uiMessage, logSeverity, uiMessage, [])
    {
    }

    protected TalkExceptionBase(
        ErrorCode uiErrorCode,
        string? uiMessage,
        LogLevel logSeverity = LogLevel.Trace)
        : this(uiErrorCode, null, uiMessage, logSeverity)
    {
    }

    protected TalkExceptionBase(
        string? uiMessage,
        LogLevel logSeverity)
        : this(null, uiMessage, logSeverity)
    {
    }

    /// <summary>
    /// Set once per instance at construction, and ToExceptionHash masks it out.
    /// </summary>
    public string Id { get; } = Guid.NewGuid().ToString();

    public ErrorCode UiErrorCode { get; }
    public Dictionary<string, object>? UiErrorDetails { get; }

    public LogLevel LogSeverity { get; }
    public string LogMessageTemplate { get; }
    public object[] LogMessageParameters { get; }

    /// <summary>
    /// The message is added first, then the id, the code as the ErrorCode object and the details,
    /// which may be null. Subclasses can override this to add more.
    /// </summary>
    public virtual void AddLogRecordInfoTo(LogRecordBuilder builder)
    {
        builder.AddMessage(LogMessageTemplate, LogMessageParameters);
        builder.AddProperty("exceptionId", Id);
        builder.AddProperty("uiErrorCode", UiErrorCode);
        builder.AddProperty("uiErrorDetails", UiErrorDetails);
    }
}

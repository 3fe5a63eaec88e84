/*
 * Base class for the platform's exceptions, holding two views of one failure: a user-facing side
 * (message, optional error code and details) and a log side (severity, message template and
 * parameters). Every constructor overload chains down to the first one and fills in whatever the
 * caller left out. A missing code or details becomes null, severity defaults to Trace, and a
 * missing template is replaced by the user message with no parameters.
 */
using Microsoft.Extensions.Logging;
using Talk.Platform.Common.Exceptions.ErrorCodes;
using Talk.Platform.Common.Exceptions.Log;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public abstract class TalkExceptionBase : ApplicationException
{
	/// <summary>
	/// The user message is passed to the base Exception, so Message returns the user-facing text,
	/// not the log template.
	/// </summary>
	protected TalkExceptionBase(ErrorCode uiErrorCode,
		Dictionary<string, object> uiErrorDetails,
		string uiMessage,
		LogLevel logSeverity,
		Exception? innerException,
		string logMessageTemplate,
		params object[] logMessageParameters) : base(uiMessage, innerException)
	{
		UiErrorCode = uiErrorCode;
		UiErrorDetails = uiErrorDetails;
		LogSeverity = logSeverity;
		LogMessageTemplate = logMessageTemplate;
		LogMessageParameters = logMessageParameters;
	}

	protected TalkExceptionBase(ErrorCode uiErrorCode,
		Dictionary<string, object> uiErrorDetails,
		string uiMessage,
		LogLevel logSeverity,
		string logMessageTemplate,
		params object[] logMessageParameters) : this(uiErrorCode,
		uiErrorDetails,
		uiMessage,
		logSeverity,
		null,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	protected TalkExceptionBase(ErrorCode uiErrorCode,
		string uiMessage,
		LogLevel logSeverity,
		Exception? innerException,
		string logMessageTemplate,
		params object[] logMessageParameters) : this(uiErrorCode,
		null,
		uiMessage,
		logSeverity,
		innerException,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	protected TalkExceptionBase(ErrorCode uiErrorCode,
		string uiMessage,
		LogLevel logSeverity,
		string logMessageTemplate,
		params object[] logMessageParameters) : this(uiErrorCode,
		null,
		uiMessage,
		logSeverity,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	protected TalkExceptionBase(string uiMessage,
		LogLevel logSeverity,
		string logMessageTemplate,
		params object[] logMessageParameters) : this(null,
		uiMessage,
		logSeverity,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	/// <summary>
	/// With no template given, the user message becomes the template and the parameter array is
	/// empty. For example, (code, details, "Limit reached") logs "Limit reached" at Trace.
	/// </summary>
	protected TalkExceptionBase(ErrorCode uiErrorCode,
		Dictionary<string, object> uiErrorDetails,
		string uiMessage,
		LogLevel logSeverity = LogLevel.Trace) : this(uiErrorCode,
		uiErrorDetails,
		uiMessage,
		logSeverity,
		uiMessage)
	{
	}

	protected TalkExceptionBase(ErrorCode uiErrorCode,
		string uiMessage,
		LogLevel logSeverity = LogLevel.Trace) : this(uiErrorCode,
		null,
		uiMessage,
		logSeverity)
	{
	}

	/// <summary>
	/// This resolves to the (code, message, severity) overload with a null code, which also leaves
	/// the details null.
	/// </summary>
	protected TalkExceptionBase(string uiMessage, LogLevel logSeverity) : this(null, uiMessage, logSeverity)
	{
	}

	public ErrorCode? UiErrorCode { get; }

	public Dictionary<string, object>? UiErrorDetails { get; }

	public LogLevel LogSeverity { get; }

	public string LogMessageTemplate { get; }

	public object[] LogMessageParameters { get; }
	/// <summary>
	/// A new GUID is generated for each instance and is logged as exceptionId.
	/// </summary>
	public string Id { get; } = Guid.NewGuid().ToString();

	/// <summary>
	/// This is virtual, so a subclass can add entries alongside the template, id, code and details
	/// written here.
	/// </summary>
	public virtual void AddLogRecordInfoTo(LogRecordBuilder builder)
	{
		builder.AddMessage(LogMessageTemplate, LogMessageParameters);
		builder.AddProperty("exceptionId", Id);
		builder.AddProperty("uiErrorCode", UiErrorCode);
		builder.AddProperty("uiErrorDetails", UiErrorDetails);
	}
}

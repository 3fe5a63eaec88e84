/*
 * A concrete TalkExceptionBase with no members of its own. Each constructor forwards its arguments
 * to the base overload of the same shape. The overloads without a severity pick one themselves:
 * those taking an error code use Trace, and the message-only one uses Warning.
 */
using Microsoft.Extensions.Logging;
using Talk.Platform.Common.Exceptions.ErrorCodes;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public class TooManyRequestsException : TalkExceptionBase
{
	public TooManyRequestsException(ErrorCode uiErrorCode,
		Dictionary<string, object> uiErrorDetails,
		string uiMessage,
		LogLevel logSeverity,
		string logMessageTemplate,
		params object[] logMessageParameters) : base(uiErrorCode,
		uiErrorDetails,
		uiMessage,
		logSeverity,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	public TooManyRequestsException(ErrorCode uiErrorCode,
		string uiMessage,
		LogLevel logSeverity,
		string logMessageTemplate,
		params object[] logMessageParameters) : base(uiErrorCode,
		uiMessage,
		logSeverity,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	/// <summary>
	/// The error code and details are both left null, and the given template and parameters are
	/// logged.
	/// </summary>
	public TooManyRequestsException(string uiMessage,
		LogLevel logSeverity,
		string logMessageTemplate,
		params object[] logMessageParameters) : base(uiMessage,
		logSeverity,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	public TooManyRequestsException(ErrorCode uiErrorCode,
		Dictionary<string, object> uiErrorDetails,
		string uiMessage,
		LogLevel logSeverity) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
	{
	}

	public TooManyRequestsException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity) : base(uiErrorCode,
		uiMessage,
		logSeverity)
	{
	}

	public TooManyRequestsException(string uiMessage, LogLevel logSeverity) : base(uiMessage, logSeverity)
	{
	}

	/// <summary>
	/// If no severity is passed, Trace is used whenever a code is supplied.
	/// </summary>
	public TooManyRequestsException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails,
		string uiMessage) : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace)
	{
	}

	public TooManyRequestsException(ErrorCode uiErrorCode, string uiMessage) : base(uiErrorCode,
		uiMessage,
		LogLevel.Trace)
	{
	}

	/// <summary>
	/// This message-only overload logs at Warning, and the message itself is used as the template.
	/// </summary>
	public TooManyRequestsException(string uiMessage) : base(uiMessage, LogLevel.Warning)
	{
	}
}

/*
 * A concrete TalkExceptionBase that only forwards each constructor to the base overload of the
 * same shape. It has no message-only constructor, so a caller must supply either an error code or
 * an explicit severity. The overloads that omit severity pass Trace.
 */
using Microsoft.Extensions.Logging;
using Talk.Platform.Common.Exceptions.ErrorCodes;

namespace Talk.Platform.Common.Exceptions.Exceptions;

public class UnauthenticatedAccessException : TalkExceptionBase
{
	public UnauthenticatedAccessException(ErrorCode uiErrorCode,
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

	public UnauthenticatedAccessException(ErrorCode uiErrorCode,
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
	/// Without an error code, both the code and the details end up null, and only the log template
	/// and parameters are carried.
	/// </summary>
	public UnauthenticatedAccessException(string uiMessage,
		LogLevel logSeverity,
		string logMessageTemplate,
		params object[] logMessageParameters) : base(uiMessage,
		logSeverity,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	public UnauthenticatedAccessException(ErrorCode uiErrorCode,
		Dictionary<string, object> uiErrorDetails,
		string uiMessage,
		LogLevel logSeverity) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
	{
	}

	public UnauthenticatedAccessException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity) :
		base(uiErrorCode, uiMessage, logSeverity)
	{
	}

	/// <summary>
	/// The severity must be given here because no overload takes just a message. The message is
	/// then also used as the log template.
	/// </summary>
	public UnauthenticatedAccessException(string uiMessage, LogLevel logSeverity) : base(uiMessage, logSeverity)
	{
	}

	/// <summary>
	/// This is fixed at Trace, the same level the base class defaults to.
	/// </summary>
	public UnauthenticatedAccessException(ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails,
		string uiMessage) : base(uiErrorCode, uiErrorDetails, uiMessage, LogLevel.Trace)
	{
	}

	public UnauthenticatedAccessException(ErrorCode uiErrorCode, string uiMessage) : base(uiErrorCode,
		uiMessage,
		LogLevel.Trace)
	{
	}
}

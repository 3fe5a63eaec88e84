/*
 * A concrete TalkExceptionBase whose constructors pass their arguments unchanged to the matching
 * base overload. It has no logic of its own. The overloads that omit severity choose it: Trace
 * when an error code is supplied, and Warning for the one taking only a message.
 */
using Microsoft.Extensions.Logging;
using Talk.Platform.Common.Exceptions.ErrorCodes;

namespace Talk.Platform.Common.Exceptions.Exceptions;

/// <summary>
/// 	Ошибка - что-то не так со стороны обратившегося
/// </summary>
public class UnprocessableEntityException : TalkExceptionBase
{
	public UnprocessableEntityException(ErrorCode uiErrorCode,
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

	public UnprocessableEntityException(ErrorCode uiErrorCode,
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
	/// With no code, the details are null as well, and the supplied template and parameters are
	/// what gets logged.
	/// </summary>
	public UnprocessableEntityException(string uiMessage,
		LogLevel logSeverity,
		string logMessageTemplate,
		params object[] logMessageParameters) : base(uiMessage,
		logSeverity,
		logMessageTemplate,
		logMessageParameters)
	{
	}

	public UnprocessableEntityException(ErrorCode uiErrorCode,
		Dictionary<string, object> uiErrorDetails,
		string uiMessage,
		LogLevel logSeverity) : base(uiErrorCode, uiErrorDetails, uiMessage, logSeverity)
	{
	}

	public UnprocessableEntityException(ErrorCode uiErrorCode, string uiMessage, LogLevel logSeverity) : base(
		uiErrorCode,
		uiMessage,
		logSeverity)
	{
	}

	public UnprocessableEntityException(string uiMessage, LogLevel logSeverity) : base(uiMessage, logSeverity)
	{
	}

	/// <summary>
	/// Here severity is fixed at Trace, and the user message doubles as the log template with no
	/// parameters.
	/// </summary>
	public UnprocessableEntityException(
		ErrorCode uiErrorCode, Dictionary<string, object> uiErrorDetails, string uiMessage) : base(uiErrorCode,
		uiErrorDetails, uiMessage, LogLevel.Trace)
	{
	}

	public UnprocessableEntityException(ErrorCode uiErrorCode, string uiMessage) : base(uiErrorCode,
		uiMessage,
		LogLevel.Trace)
	{
	}

	/// <summary>
	/// This logs at Warning, with the message serving as both the user text and the log template.
	/// </summary>
	public UnprocessableEntityException(string uiMessage) : base(uiMessage, LogLevel.Warning)
	{
	}
}

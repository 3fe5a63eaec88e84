/*
 * Wraps an error code string, converts implicitly to and from string, and records every code ever
 * created in one static set.
 */
namespace Talk.Platform.Common.Exceptions.ErrorCodes;

public class ErrorCode
{
	private static readonly HashSet<string> ErrorCodes = [];
	private readonly string _errorCode;

	private ErrorCode(string errorCode)
	{
		// Converting the same text a second time throws, so each code can exist only once per
		// process.
		if (!ErrorCodes.Add(errorCode))
			throw new ArgumentException($"Дублирование кода ошибки '{errorCode}'", nameof(errorCode));
		_errorCode = errorCode;
	}

	public static implicit operator ErrorCode(string errorCode)
	{
		return new ErrorCode(errorCode);
	}

	public static implicit operator string(ErrorCode errorCode)
	{
		return errorCode.ToString();
	}

	public override string ToString()
	{
		return _errorCode;
	}
}

/*
 * Wraps a string error code and keeps every code unique in the process: each string-to-ErrorCode
 * conversion adds the text to a static set and throws on a repeat, so converting the same string
 * twice fails.
 */
namespace TelnoVik.Talk.Common.ErrorCodes;

public class ErrorCode
{
    private static readonly HashSet<string> ErrorCodes = [];

    private readonly string _errorCode;

    private ErrorCode(string errorCode)
    {
        if (ErrorCodes.Add(errorCode) == false)
        {
            throw new ArgumentException($"Дублирование кода ошибки '{errorCode}'", nameof(errorCode));
        }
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

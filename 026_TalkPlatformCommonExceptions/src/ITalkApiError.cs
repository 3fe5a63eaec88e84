/*
 * Describes an API error as read-only values, where only ErrorMessage is declared non-nullable and
 * every other member may be null.
 */
using Talk.Platform.Common.Exceptions.Log;

namespace Talk.Platform.Common.Exceptions;

/// <summary>
/// Общие интерфейс описания ошибки. 
/// </summary>
public interface ITalkApiError
{
	string? ErrorId { get; }

	string? ErrorType { get; }

	string? ErrorSubType { get; }

	string? ErrorCode { get; }

	string ErrorMessage { get; }

	Dictionary<string, object>? ErrorDetails { get; }
}

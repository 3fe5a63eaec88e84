/*
 * Describes an API error as an id, type, subtype, code, message and details map.
 */
namespace TelnoVik.Talk.Common;

public interface ITalkApiError
{
    string ErrorId { get; }
    string ErrorType { get; }
    string ErrorSubType { get; }
    string ErrorCode { get; }
    string ErrorMessage { get; }
    Dictionary<string, object> ErrorDetails { get; }
}

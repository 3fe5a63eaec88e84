/*
 * API error record implementing ITalkApiError. Id, type and message are fixed at construction, and
 * the two-argument constructor fills the id with a new GUID string. Sub-type, code, details and
 * exception text are optional init-only values.
 */
using TelnoVik.Talk.Common.ErrorCodes;

namespace TelnoVik.Talk.Common
{
    public class TalkError(string id, string type, string errorMessage) : ITalkApiError
    {
        public TalkError(string type, string errorMessage) : this(Guid.NewGuid().ToString(), type, errorMessage)
        {
        }

        public string ErrorId { get; } = id;

        public string ErrorType { get; } = type;

        public string? ErrorSubType { get; init; }

        public string? ErrorCode { get; init; }

        public string ErrorMessage { get; } = errorMessage;

        public Dictionary<string, object>? ErrorDetails { get; init; }

        public string? Exception { get; init; }
    }
}

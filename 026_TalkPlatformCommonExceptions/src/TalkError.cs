/*
 * A simple ITalkApiError implementation. Id, type and message are fixed at construction, the
 * optional fields are init-only for object initializers, and the two-argument constructor creates
 * a new Guid string as the id.
 */
using System;
using System.Collections.Generic;

namespace Talk.Platform.Common.Exceptions;

public class TalkError : ITalkApiError {
    public TalkError(string id, string type, string errorMessage) {
        ErrorId = id;
        ErrorType = type;
        ErrorMessage = errorMessage;
    }

    public TalkError(string type, string errorMessage) : this(Guid.NewGuid().ToString(), type, errorMessage) {
    }

    public string ErrorId { get; }
    public string ErrorType { get; }
    public string ErrorSubType { get; init; }
    public string ErrorCode { get; init; }
    public string ErrorMessage { get; }
    public Dictionary<string, object> ErrorDetails { get; init; }
    public string Exception { get; init; }
}

/*
 * Reports a failed API call as the shared EntityAlreadyExistsException type; EnsureSuccessful
 * throws it for 409 Conflict when business errors are forwarded. Request reference, status and
 * error body stay available as properties. The message prefers the server's error text over the
 * fixed fallback, and the six values after the template fill its placeholders in order, from
 * requestRef through errorMessage.
 */
using System.Net;
using Microsoft.Extensions.Logging;
using Talk.Platform.Client.Common.Entities;
using Talk.Platform.Common.Exceptions;
using Talk.Platform.Common.Exceptions.Exceptions;
using Talk.Platform.Common.Exceptions.Log;

namespace Talk.Platform.Client.Common.Exceptions;

public class TalkApiEntityAlreadyExistsException : EntityAlreadyExistsException
{
    public string RequestRef { get; }

    public HttpStatusCode StatusCode { get; }

    public string? StatusMessage { get; }

    public TalkApiError? Error { get; }

    public TalkApiEntityAlreadyExistsException(string action, string requestRef, HttpStatusCode statusCode,
        string? statusMessage, TalkApiError? error)
        : base(error?.ErrorMessage ?? "Ошибка на вызове внутреннего API", LogLevel.Error,
            "Ошибка на вызове внутреннего API {requestRef} для '{action}': statusCode={statusCode} statusMessage={statusMessage} errorCode={errorCode} message={errorMessage}",
            requestRef, action, (int)statusCode, statusMessage, error?.ErrorCode, error?.ErrorMessage)
    {
        RequestRef = requestRef;
        StatusCode = statusCode;
        StatusMessage = statusMessage;
        Error = error;
    }

    public override void AddLogRecordInfoTo(LogRecordBuilder builder)
    {
        // Base properties come first; this call's request reference, status and error details are
        // then appended to the same record.
        base.AddLogRecordInfoTo(builder);
        builder
            .AddProperty("requestRef", RequestRef)
            .AddProperty("statusCode", StatusCode)
            .AddProperty("statusMessage", StatusMessage)
            .AddLogRecordInfoFrom(Error);
    }
}

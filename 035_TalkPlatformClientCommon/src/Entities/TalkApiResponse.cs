/*
 * Carries the outcome of an API call and turns a failure into an exception. EnsureSuccessful
 * returns only when IsSuccessful is true and Error is null; otherwise it throws, choosing a
 * status-specific exception when business errors are forwarded. The generic subclass adds a typed
 * payload, and its EnsureResponse checks success first and then requires either the payload or the
 * raw stream.
 */
using System.Net;
using System.Text.Json.Serialization;
using Talk.Platform.Client.Common.Exceptions;

namespace Talk.Platform.Client.Common.Entities;

public class TalkApiResponse
{
    public string RequestRef { get; set; } = null!;

    public HttpStatusCode StatusCode { get; set; }

    public string? StatusMessage { get; set; }

    public bool IsSuccessful { get; set; }

    public TalkApiError? Error { get; set; }

    /// <summary>
    /// JsonIgnore keeps the stream out of serialized and deserialized JSON.
    /// </summary>
    [JsonIgnore] public Stream? ResponseStream { get; set; }

    public void EnsureSuccessful(string action, bool forwardBusinessErrors = false)
    {
        // Both conditions are required: a response flagged successful but carrying an Error still
        // throws.
        if (IsSuccessful && Error == null) return;

        // Without forwarding, every failure becomes a generic TalkApiException. With it, 402
        // breaks out of the switch and, like any unlisted status such as 500, also ends in the
        // generic exception below.
        if (forwardBusinessErrors)
            switch (StatusCode)
            {
                case HttpStatusCode.PaymentRequired:
                    break;
                case HttpStatusCode.Forbidden:
                    throw new TalkApiForbiddenAccessException(action, RequestRef, StatusCode, StatusMessage, Error);
                case HttpStatusCode.NotFound:
                    throw new TalkApiNotFoundException(action, RequestRef, StatusCode, StatusMessage, Error);
                case HttpStatusCode.BadRequest:
                    throw new TalkApiBadRequestException(action, RequestRef, StatusCode, StatusMessage, Error);
                case HttpStatusCode.Conflict:
                    throw new TalkApiEntityAlreadyExistsException(action, RequestRef, StatusCode, StatusMessage, Error);
                case HttpStatusCode.Unauthorized:
                    throw new TalkApiUnauthenticatedAccessException(action, RequestRef, StatusCode, StatusMessage,
                        Error);
            }

        throw new TalkApiException(action, RequestRef, StatusCode, StatusMessage, Error);
    }
}

public class TalkApiResponse<TResponse> : TalkApiResponse
{
    public TResponse? Response { get; set; }

    public TResponse? EnsureResponse(string action, bool forwardBusinessErrors = false)
    {
        EnsureSuccessful(action, forwardBusinessErrors);
        // Either value is enough: a null Response with a stream passes and null is returned; only
        // when both are missing is NoData thrown.
        if (Response == null && ResponseStream == null)
            throw new TalkApiException(action, RequestRef, StatusCode, StatusMessage, TalkApiError.NoData);

        return Response;
    }
}

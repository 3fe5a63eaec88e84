/*
 * Adds no members; callers can catch throttling separately, and handlers for TalkApiException
 * still catch it.
 */
using System.Net;
using Talk.Platform.Client.Common.Entities;

namespace Talk.Platform.Client.Common.Exceptions;

public class TalkApiThrottlingException : TalkApiException
{
    public TalkApiThrottlingException(string action, string requestRef, HttpStatusCode statusCode,
        string? statusMessage, TalkApiError? error)
        : base(action, requestRef, statusCode, statusMessage, error) { }

}

/*
 * Wraps one parsed incoming WebSocket message. It reads the action, request id, data and the
 * optional session ids from the JSON element, using the property names defined in
 * WsRequestBuilder. Responses it builds echo the request id, and the session is attached later
 * through SetUserSession.
 */
using System.Text.Json;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.WebSockets;

public class WsRequest : IWsRequestMessage
{
    public WsRequest(WsHttpContextInfo wsContext, JsonElement source)
    {
        Context = wsContext;

        Action = source.ReadStringProperty(WsRequestBuilder.ActionJsonElement, true)!;
        RequestId = source.ReadStringProperty(WsRequestBuilder.RequestIdJsonElement, true)!;
        // GetProperty throws KeyNotFoundException when the message has no data property.
        _rawData = source.GetProperty(WsRequestBuilder.DataJsonElement);

        SessionId = source.ReadStringProperty(WsRequestBuilder.SessionIdJsonElement, false);
        ResumeSessionId = source.ReadStringProperty(WsRequestBuilder.ResumeSessionIdJsonElement, false);
    }

    public WsHttpContextInfo Context { get; }
    public string Action { get; }
    public string RequestId { get; }
    public string? SessionId { get; }
    public string? ResumeSessionId { get; }

    public WsUserSession? Session { get; private set; }
    public DateTime CreateDate { get; } = DateTime.UtcNow;

    public T? ReadData<T>() where T : class
    {
        // The stored data element is deserialized again on every call.
        return _rawData.ToObject<T>();
    }

    public WsResponse CreateResponse(object? data)
    {
        return new WsResponse(RequestId, data);
    }

    public WsResponse CreateErrorResponse(string errorMessage, int errorCode = -1)
    {
        return new WsResponse(RequestId, null)
        {
            ErrorMessage = errorMessage,
            ErrorCode = errorCode,
        };
    }

    internal void SetUserSession(WsUserSession session)
    {
        Session = session;
    }

    private readonly JsonElement _rawData;
}

/*
 * Builds the JSON bytes of a WebSocket request in the same short-named shape that WsRequest
 * parses. The fluent setters only store values, and Build writes them all out at once. Action,
 * request id and session ids that were never set are still written, as null values.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.WebSockets;

public sealed class WsRequestBuilder
{
    public string? RequestId => _requestId;
    public string? Action => _action;

    public WsRequestBuilder WithAction(string action)
    {
        _action = action;
        return this;
    }

    public WsRequestBuilder WithRequestId(string requestId)
    {
        _requestId = requestId;
        return this;
    }

    public WsRequestBuilder WithRawData(string data)
    {
        // An empty string is rejected as well as null, so an explicit "{}" is the way to pass an
        // empty object.
        if (string.IsNullOrEmpty(data))
            throw new ArgumentNullException();
        _data = data;
        return this;
    }

    public WsRequestBuilder WithSessionId(string sessionId)
    {
        _sessionId = sessionId;
        return this;
    }

    public WsRequestBuilder WithResumeSessionId(string sessionId)
    {
        _resumeSessionId = sessionId;
        return this;
    }

    public byte[] Build()
    {
        var result = new JsonObject
        {
            [ActionJsonElement] = _action,
            [RequestIdJsonElement] = _requestId,
            [DataJsonElement] = JsonNode.Parse(_data ?? "{}"),
            [SessionIdJsonElement] = _sessionId,
            [ResumeSessionIdJsonElement] = _resumeSessionId
        };
        return result.SerializeToUtf8Bytes();
    }

    public const string ActionJsonElement = "a";
    public const string RequestIdJsonElement = "reqId";
    public const string DataJsonElement = "data";
    public const string SessionIdJsonElement = "session";
    public const string ResumeSessionIdJsonElement = "resumeSessionId";

    private string? _action;
    private string? _requestId;
    private string? _data;
    private string? _sessionId;
    private string? _resumeSessionId;
}

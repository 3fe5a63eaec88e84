using System.Text.Json;
using System.Text.Json.Serialization;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.WebSockets;

/// <summary>
/// Outgoing reply matched to its request by the request's reqId, which it carries as requestId.
/// </summary>
public class WsResponse : IWsResponseMessage
{
    public WsResponse(string requestId, object? data)
    {
        RequestId = requestId;
        Data = data;
    }

    [JsonPropertyName("reqId")]
    public string RequestId { get; init; }

    public string? ErrorMessage { get; set; }
    public int? ErrorCode { get; set; }
    public object? Data { get; init; }

    public byte[] Serialize()
    {
        // Serialized through an anonymous object, so member names and casing come from
        // JsonExtensions.Options.
        return JsonSerializer.SerializeToUtf8Bytes(new {RequestId, ErrorCode, ErrorMessage, Data}, JsonExtensions.Options);
    }
}

/*
 * Outgoing action message whose action name is serialized under the JSON key "a".
 */
using System.Text.Json.Serialization;

namespace TelnoVik.Talk.WebSockets;

public record WsActionResponse
{
    [JsonPropertyName("a")]
    public string Action { get; init; } = default!;

    public object Data { get; init; } = default!;
}

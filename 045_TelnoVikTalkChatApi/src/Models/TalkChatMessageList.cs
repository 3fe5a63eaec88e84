/*
 * Wraps a message array; RoomName carries [JsonIgnore], so System.Text.Json never writes it and
 * only Messages appears in the JSON.
 */
using System.Text.Json.Serialization;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatMessageList
{
    [JsonIgnore]
    public string RoomName { get; set; } = null!;

    public TalkChatMessage[]? Messages { get; set; }
}

/*
 * Options for message size limits, compression and the API key. Both size limits default to
 * int.MaxValue, and compression stays off unless enabled.
 */
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.WebSockets.Configuration;

[AllowMutable]
public class WebSocketsConfiguration
{
    public int MaxMessageSizeInBytes { get; set; } = int.MaxValue;
    public int DisableCompressionMessageSize { get; set; } = int.MaxValue;
    public string ApiKey { get; set; } = string.Empty;
    public bool EnableCompression { get; set; }
}

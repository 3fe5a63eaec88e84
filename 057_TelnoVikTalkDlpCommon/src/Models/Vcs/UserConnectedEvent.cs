/*
 * Event raised when a user connects to a conference, with client platform, session and IP details.
 */
using System.Text.Json.Serialization;

namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class UserConnectedEvent : DlpConferenceEventBase, ISessionIpEvent
{
    public override DlpEventType VcsEventType => DlpEventType.UserConnected;

    [JsonIgnore]
    public override (string Key, object? Value)[] LogProperties => [.. base.LogProperties, ("UserId", User.UserId)];

    public string? AppPlatform { get; init; }
    public string? SessionId { get; init; }
    public string? IpAddress { get; init; }

    public DlpUser User { get; init; } = null!;
}

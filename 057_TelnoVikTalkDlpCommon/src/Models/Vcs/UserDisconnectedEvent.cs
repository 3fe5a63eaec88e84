/*
 * Event raised when a user disconnects from a conference. Unlike the connect event, AppPlatform is
 * non-nullable here.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class UserDisconnectedEvent : DlpConferenceEventBase, ISessionIpEvent
{
    public override DlpEventType VcsEventType => DlpEventType.UserDisconnected;
    /// <summary>
    /// Reads User.UserId, so User must be set before logging.
    /// </summary>
    public override (string Key, object? Value)[] LogProperties => [.. base.LogProperties, ("UserId", User.UserId)];

    public string? SessionId { get; init; }
    public string? IpAddress { get; init; }
    public DlpUser User { get; init; } = null!;
    public string AppPlatform { get; init; } = null!;
}

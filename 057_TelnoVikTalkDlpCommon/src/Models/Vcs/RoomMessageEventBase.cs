/*
 * Base for room messages and files: sender, message id, and optional session id and IP address.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public abstract class RoomMessageEventBase : DlpConferenceEventBase, ISessionIpEvent
{
    public DlpUser Sender { get; init; } = null!;
    public string? SessionId { get; init; }
    public string? IpAddress { get; init; }
    public string MessageId { get; init; } = null!;
}

/*
 * Base for remote-control events, recording requester and accepter.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public abstract class RemoteControlEventBase : DlpConferenceEventBase
{
    public DlpUser Requester { get; init; } = null!;
    public DlpUser Accepter { get; init; } = null!;
}

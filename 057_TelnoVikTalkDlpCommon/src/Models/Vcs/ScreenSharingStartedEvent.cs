/*
 * Screen sharing start event; Actor is the user who shared.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public class ScreenSharingStartedEvent : DlpConferenceEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.ScreenSharingStarted;
    public DlpUser Actor { get; init; } = null!;
}

/*
 * Screen sharing stop event; Actor is the user who stopped.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public class ScreenSharingStoppedEvent : DlpConferenceEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.ScreenSharingStopped;
    public DlpUser Actor { get; init; } = null!;
}

/*
 * Remote-control event of type RemoteControlStarted.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public class RemoteControlStartedEvent : RemoteControlEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RemoteControlStarted;
}

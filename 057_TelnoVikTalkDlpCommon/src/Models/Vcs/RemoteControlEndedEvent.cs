/*
 * Remote-control event of type RemoteControlEnded.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public class RemoteControlEndedEvent : RemoteControlEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RemoteControlEnded;
}

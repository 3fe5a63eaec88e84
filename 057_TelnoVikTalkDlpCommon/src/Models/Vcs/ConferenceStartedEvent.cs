/*
 * Conference-started event. It adds only its type, ConferenceStarted.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class ConferenceStartedEvent : DlpConferenceEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.ConferenceStarted;
}

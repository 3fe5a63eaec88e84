/*
 * Conference-ended event that carries the participant list. Its type name is "ConferenceEnded".
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class ConferenceFinishedEvent : DlpConferenceEventBase
{
    public required DlpUser[] Participants { get; init; }
    public override DlpEventType VcsEventType => DlpEventType.ConferenceEnded;
}

/*
 * Room chat message event of type RoomMessageSent.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class RoomMessageSentEvent : RoomMessageSentEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RoomMessageSent;
}

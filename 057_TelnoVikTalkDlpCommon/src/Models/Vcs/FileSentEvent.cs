/*
 * Vcs event for a file sent in a room, of type RoomFileSent.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class FileSentEvent : FileSentEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RoomFileSent;
}

/*
 * Room file event sent privately; it also records the recipient.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class PrivateFileSentEvent : FileSentEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RoomPrivateFileSent;
    public DlpUser Recipient { get; init; } = null!;
}

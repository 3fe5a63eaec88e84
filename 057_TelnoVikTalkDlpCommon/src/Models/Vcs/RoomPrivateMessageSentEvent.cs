/*
 * Room message sent privately, of type RoomPrivateMessageSent, with its recipient.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class RoomPrivateMessageSentEvent : RoomMessageSentEventBase
{
    public DlpUser Recipient { get; init; } = null!;
    public override DlpEventType VcsEventType => DlpEventType.RoomPrivateMessageSent;
}

/*
 * Chat event for a file sent as a message. FileName is its only own header-tagged property; the
 * message headers come from MessageDlpEvent.
 */
using TelnoVik.Talk.Dlp.Common.Attributes;

namespace TelnoVik.Talk.Dlp.Common.Models.Chat.Events;

[HasIcapHeaders]
public class FileSentEvent : MessageDlpEvent
{
    public override ChatDlpEventType ChatEventType => ChatDlpEventType.FileSent;
    public string DownloadPath { get; init; } = null!;
    public string ChatInstance { get; init; } = null!;

    [IcapHeader("X-File-Name")]
    public string? FileName { get; init; }
}

/*
 * Translates this library's conference and chat DLP event enums into the same-named enums of the
 * user-domains domain model. Each method is a pure switch that matches by member name, not by
 * numeric value, so the two sides' underlying numbers need not agree. Any value without an arm,
 * including an undefined integer cast to the enum, throws ArgumentOutOfRangeException instead of
 * returning a default. Adding a member to either source enum therefore needs a matching arm here,
 * or converting it will throw.
 */
using ChatDlpEventType = TelnoVik.Talk.Dlp.Common.Models.ChatDlpEventType;
using DomainChatDlpEventType = TelnoVik.Talk.Platform.UserDomains.Domain.ChatDlpEventType;
using DomainDlpEventType = TelnoVik.Talk.Platform.UserDomains.Domain.DlpEventType;
using DlpEventType = TelnoVik.Talk.Dlp.Common.Models.DlpEventType;

namespace TelnoVik.Talk.Dlp.Common.Extensions;

public static class DlpEventTypeExtensions
{
    /// <summary>
    /// Has one arm for each of the nineteen DlpEventType members, listed in a different order from
    /// their numbers. For example, RecordingStarted (5) maps to the domain RecordingStarted
    /// whatever number that member holds there, while (DlpEventType)20 reaches the discard arm and
    /// throws.
    /// </summary>
    public static DomainDlpEventType ToDomainDlpEventType(this DlpEventType eventType)
    {
        return eventType switch
        {
            Models.DlpEventType.UserConnected => DomainDlpEventType.UserConnected,
            Models.DlpEventType.UserDisconnected => DomainDlpEventType.UserDisconnected,
            Models.DlpEventType.RoomMessageSent => DomainDlpEventType.RoomMessageSent,
            Models.DlpEventType.RoomPrivateMessageSent => DomainDlpEventType.RoomPrivateMessageSent,
            Models.DlpEventType.RecordingReady => DomainDlpEventType.RecordingReady,
            Models.DlpEventType.ScreenSharingStarted => DomainDlpEventType.ScreenSharingStarted,
            Models.DlpEventType.ScreenSharingStopped => DomainDlpEventType.ScreenSharingStopped,
            Models.DlpEventType.RecordingStarted => DomainDlpEventType.RecordingStarted,
            Models.DlpEventType.RecordingStopped => DomainDlpEventType.RecordingStopped,
            Models.DlpEventType.ConferenceStarted => DomainDlpEventType.ConferenceStarted,
            Models.DlpEventType.ConferenceEnded => DomainDlpEventType.ConferenceEnded,
            Models.DlpEventType.RoomFileSent => DomainDlpEventType.RoomFileSent,
            Models.DlpEventType.RoomPrivateFileSent => DomainDlpEventType.RoomPrivateFileSent,
            Models.DlpEventType.RecordingOpened => DomainDlpEventType.RecordingOpened,
            Models.DlpEventType.RecordingArtifactDownloaded => DomainDlpEventType.RecordingArtifactDownloaded,
            Models.DlpEventType.RecordingViewStarted => DomainDlpEventType.RecordingViewStarted,
            Models.DlpEventType.TranscriptionReady => DomainDlpEventType.TranscriptionReady,
            Models.DlpEventType.RemoteControlStarted => DomainDlpEventType.RemoteControlStarted,
            Models.DlpEventType.RemoteControlEnded => DomainDlpEventType.RemoteControlEnded,
            _ => throw new ArgumentOutOfRangeException($"{eventType} not supported")
        };
    }

    /// <summary>
    /// Has one arm for each of the six ChatDlpEventType members. For example, MessageSent (5)
    /// becomes the domain MessageSent, while (ChatDlpEventType)0 or 7 throws.
    /// </summary>
    public static DomainChatDlpEventType ToDomainChatDlpEventType(this ChatDlpEventType eventType)
    {
        return eventType switch
        {
            ChatDlpEventType.EntityCreated => DomainChatDlpEventType.EntityCreated,
            ChatDlpEventType.InviteSent => DomainChatDlpEventType.InviteSent,
            ChatDlpEventType.UserJoined => DomainChatDlpEventType.UserJoined,
            ChatDlpEventType.FileSent => DomainChatDlpEventType.FileSent,
            ChatDlpEventType.MessageSent => DomainChatDlpEventType.MessageSent,
            ChatDlpEventType.UserLeft => DomainChatDlpEventType.UserLeft,
            _ => throw new ArgumentOutOfRangeException($"{eventType} not supported")
        };
    }
}

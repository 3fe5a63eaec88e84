/*
 * Base for Vcs events. It derives EventType from the VcsEventType enum and registers JSON
 * discriminators for serializing through this type. Compared with DlpEventBase's list, this one
 * also covers conference start and end, transcription and remote-control events.
 */
using System.Text.Json.Serialization;

using TelnoVik.Talk.Dlp.Common.Models.Vcs;
using TelnoVik.Talk.Dlp.Common.Models.Vcs.RecordingEvents;

namespace TelnoVik.Talk.Dlp.Common.Models;

[JsonDerivedType(typeof(UserConnectedEvent), "UserConnected")]
[JsonDerivedType(typeof(UserDisconnectedEvent), "UserDisconnected")]
[JsonDerivedType(typeof(RoomMessageSentEvent), "RoomMessageSent")]
[JsonDerivedType(typeof(RoomPrivateMessageSentEvent), "RoomPrivateMessageSent")]
[JsonDerivedType(typeof(RecordingReadyEvent), "RecordingReady")]
[JsonDerivedType(typeof(ScreenSharingStartedEvent), "ScreenSharingStarted")]
[JsonDerivedType(typeof(ScreenSharingStoppedEvent), "ScreenSharingStopped")]
[JsonDerivedType(typeof(RecordingStartedEvent), "RecordingStarted")]
[JsonDerivedType(typeof(RecordingStoppedEvent), "RecordingStopped")]
[JsonDerivedType(typeof(ConferenceStartedEvent), "ConferenceStarted")]
[JsonDerivedType(typeof(ConferenceFinishedEvent), "ConferenceEnded")]
[JsonDerivedType(typeof(FileSentEvent), "RoomFileSent")]
[JsonDerivedType(typeof(PrivateFileSentEvent), "RoomPrivateFileSent")]
[JsonDerivedType(typeof(RecordingOpenedEvent), "RecordingOpened")]
[JsonDerivedType(typeof(RecordingArtifactDownloadedEvent), "RecordingArtifactDownloaded")]
[JsonDerivedType(typeof(RecordingViewStartedEvent), "RecordingViewStarted")]
[JsonDerivedType(typeof(TranscriptionReadyEvent), "TranscriptionReady")]
[JsonDerivedType(typeof(RemoteControlStartedEvent), "RemoteControlStarted")]
[JsonDerivedType(typeof(RemoteControlEndedEvent), "RemoteControlEnded")]
public abstract class VcsDlpEventBase : DlpEventBase
{
    /// <summary>
    /// Each concrete event fixes this to one enum member, which also selects the domain DLP setting
    /// checked by DlpRequirementChecker.
    /// </summary>
    public abstract DlpEventType VcsEventType { get; }
    /// <summary>
    /// Uses the enum member name, not the class name. For example, ConferenceFinishedEvent returns
    /// ConferenceEnded, so EventType is "ConferenceEnded", matching its discriminator.
    /// </summary>
    public override string EventType => VcsEventType.ToString();
}

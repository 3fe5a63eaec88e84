/*
 * Root type of every DLP event: the domain it belongs to, an event id and timestamp filled in at
 * construction, a type name supplied by subclasses, and key/value pairs for logging. The
 * JsonDerivedType list lets these events be serialized and deserialized through this base type,
 * with a discriminator naming the concrete class.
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
[JsonDerivedType(typeof(FileSentEvent), "RoomFileSent")]
[JsonDerivedType(typeof(PrivateFileSentEvent), "RoomPrivateFileSent")]
[JsonDerivedType(typeof(RecordingOpenedEvent), "RecordingOpened")]
[JsonDerivedType(typeof(RecordingArtifactDownloadedEvent), "RecordingArtifactDownloaded")]
[JsonDerivedType(typeof(RecordingViewStartedEvent), "RecordingViewStarted")]
public abstract class DlpEventBase
{
    public string DomainId { get; init; } = null!;
    /// <summary>
    /// Each new instance gets a fresh Guid unless the initializer or deserialized payload supplies
    /// one.
    /// </summary>
    public Guid EventId { get; init; } = Guid.NewGuid();
    /// <summary>
    /// Set to UTC now at construction, so it records when the object was built unless overwritten.
    /// </summary>
    public DateTimeOffset EventTime { get; init; } = DateTimeOffset.UtcNow;
    public abstract string EventType { get; }
    /// <summary>
    /// Unlike the other members, Version has a public setter and can change after construction.
    /// </summary>
    public int? Version { get; set; }
    /// <summary>
    /// Subclasses extend this list with [.. base.LogProperties, ...]. For a conference event this
    /// yields DomainId, EventType, RoomName, ConferenceKey, in that order.
    /// </summary>
    public virtual (string Key, object? Value)[] LogProperties => [
        ("DomainId", DomainId),
        ("EventType", EventType),
    ];
}

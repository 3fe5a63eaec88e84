/*
 * Vcs events about recordings and transcriptions. Open, view and artifact-download events derive
 * straight from VcsDlpEventBase, so they have no room or conference key. Start and stop derive
 * from the conference base. Ready and transcription events derive from the room base and declare
 * their own ConferenceKey. Only TranscriptionReadyEvent is header-tagged.
 */
using TelnoVik.Talk.Dlp.Common.Attributes;

namespace TelnoVik.Talk.Dlp.Common.Models.Vcs.RecordingEvents;

/// <summary>
/// Its log properties are only DomainId and EventType, because nothing in its chain above
/// VcsDlpEventBase adds any.
/// </summary>
public class RecordingArtifactDownloadedEvent : VcsDlpEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RecordingArtifactDownloaded;
    public string RecordingKey { get; init; } = null!;
    public string RecordingPath { get; init; } = null!;
    public RecordingArtifactType ArtifactType { get; init; }
    public DlpUser User { get; init; } = null!;
    public string? IpAddress { get; init; }
    public string? AppPlatform { get; init; }
}

public sealed class RecordingOpenedEvent : VcsDlpEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RecordingOpened;
    public string RecordingKey { get; init; } = null!;
    public string RecordingPath { get; init; } = null!;
    public DlpUser User { get; init; } = null!;
    public string? IpAddress { get; init; }
    public string? AppPlatform { get; init; }
}

public sealed class RecordingReadyEvent : DlpRoomEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RecordingReady;
    /// <summary>
    /// Appends its own ConferenceKey, since DlpRoomEventBase has none; logs DomainId, EventType,
    /// RoomName, ConferenceKey.
    /// </summary>
    public override (string Key, object? Value)[] LogProperties => [.. base.LogProperties, ("ConferenceKey", ConferenceKey)];

    public DlpUser CreatedBy { get; init; } = null!;
    public string RecordPath { get; init; } = null!;
    public string ConferenceKey { get; init; } = null!;
    public string RecordingKey { get; init; } = null!;
}

public class RecordingStartedEvent : DlpConferenceEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RecordingStarted;
    public RecordingType RecordingType { get; init; }
    public DlpUser Initiator { get; init; } = null!;
    /// <summary>
    /// Both flags stay null when not supplied, which is distinct from false.
    /// </summary>
    public bool? IsAvailableForAbsentUsers { get; init; }
    public bool? IsAutoRecording { get; init; }
    public string RecordingKey { get; init; } = null!;
    /// <summary>
    /// Path is nullable here, unlike RecordPath on the ready events.
    /// </summary>
    public string? Path { get; init; }
}

public class RecordingStoppedEvent : DlpConferenceEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RecordingStopped;
    public RecordingType RecordingType { get; init; }
    public DlpUser Initiator { get; init; } = null!;
    public string RecordingKey { get; init; } = null!;
}

public class RecordingViewStartedEvent : VcsDlpEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.RecordingViewStarted;
    public string RecordingKey { get; init; } = null!;
    public string RecordingPath { get; init; } = null!;
    public DlpUser User { get; init; } = null!;
    public string? IpAddress { get; init; }
    public string? AppPlatform { get; init; }
}

/// <summary>
/// Its recording path, conference key and recording key are tagged as headers; the transcription
/// tracks are not.
/// </summary>
[HasIcapHeaders]
public sealed class TranscriptionReadyEvent : DlpRoomEventBase
{
    public override DlpEventType VcsEventType => DlpEventType.TranscriptionReady;
    public override (string Key, object? Value)[] LogProperties => [.. base.LogProperties, ("ConferenceKey", ConferenceKey)];

    [IcapHeader("X-Recording-Url")]
    public string RecordPath { get; init; } = null!;

    [IcapHeader("X-Conference-Id")]
    public string ConferenceKey { get; init; } = null!;

    [IcapHeader("X-Recording-Id")]
    public string RecordingKey { get; init; } = null!;
    /// <summary>
    /// One track per user, each holding that user's transcription chunks.
    /// </summary>
    public TranscriptionTrack[] Tracks { get; init; } = null!;
}

public class TranscriptionChunk
{
    public string Transcription { get; init; } = null!;
}

public class TranscriptionTrack
{
    public DlpUser User { get; init; } = null!;
    public TranscriptionChunk[] Chunks { get; init; } = null!;
}

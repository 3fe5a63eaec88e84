/*
 * Holds a domain's feature settings: a set of switched-on features plus per-feature option
 * objects. Most of the option objects are created empty, so reads need no null checks; Kiosk stays
 * null until it is set.
 */
namespace TelnoVik.Talk.Platform.UserDomains.Domain;

public class DomainFeatures
{
    /// <summary>
    /// Switchable features turned on in the domain; FeatureIdentifier reads them.
    /// </summary>
    public HashSet<FeatureType> Enabled { get; set; } = [];
    public UserAttributesFeature UserAttributes { get; set; } = new();
    public TranscribingFeature Transcribing { get; set; } = new();
    public ConferencingFeature Conferencing { get; set; } = new();
    public DlpFeature Dlp { get; set; } = new();
    /// <summary>
    /// Null means no kiosk option at all; FeatureIdentifier then refuses every kiosk feature,
    /// because it needs Available and Enabled to be true.
    /// </summary>
    public KioskFeature? Kiosk { get; set; }
    public WhiteboardFeature Whiteboard { get; set; } = new();
}

public class UserAttributesFeature
{
    public bool MaskingEnabled { get; set; }
}

public class TranscribingFeature
{
    public ActiveOption? Summarization { get; set; }
    public ActiveOption? Protocol { get; set; }
}

public class ActiveOption
{
    public bool IsActive { get; set; }
}

public class ConferencingFeature
{
    public int? MaxConferenceUsersCount { get; set; }
    public bool EnableCreateConferencePermission { get; set; }
}

public class KioskFeature
{
    public bool Available { get; set; }
    public bool Enabled { get; set; }
    public int MaxKioskCount { get; set; }
    public List<KioskNotificationUnit> StatusNotificationUnits { get; set; } = [];
}

public class WhiteboardFeature
{
    public bool DisableUndistributedLicensesNotification { get; set; }
    public LicenseCount LicenseCount { get; set; } = new();
}

public class LicenseCount
{
    public bool IsUnlimited { get; set; }
    public int Limit { get; set; }
}

/// <summary>
/// Which events go out to the domain's DLP system; nothing is sent while the feature is off.
/// </summary>
public class DlpFeature
{
    public bool IsActive { get; set; }
    public HashSet<DlpEventType> EventTypes { get; set; } = [];
    public HashSet<ChatDlpEventType> ChatEventTypes { get; set; } = [];

    /// <summary>
    /// Example: with IsActive true and EventTypes {RecordingReady}, RecordingReady may be sent but
    /// RecordingStarted may not; with IsActive false, neither may be sent.
    /// </summary>
    public bool AllowsSending(DlpEventType eventType) => IsActive && EventTypes.Contains(eventType);

    /// <summary>
    /// Chat events are checked against their own set, so listing a meeting event in EventTypes
    /// enables no chat event.
    /// </summary>
    public bool AllowsSending(ChatDlpEventType eventType) => IsActive && ChatEventTypes.Contains(eventType);
}

public enum DlpEventType
{
    UserConnected,
    UserDisconnected,
    RoomMessageSent,
    RoomPrivateMessageSent,
    RecordingReady,
    ScreenSharingStarted,
    ScreenSharingStopped,
    RecordingStarted,
    RecordingStopped,
    ConferenceStarted,
    ConferenceEnded,
    RoomFileSent,
    RoomPrivateFileSent,
    RecordingOpened,
    RecordingArtifactDownloaded,
    RecordingViewStarted,
    TranscriptionReady,
    RemoteControlStarted,
    RemoteControlEnded,
}

public enum ChatDlpEventType
{
    EntityCreated,
    InviteSent,
    UserJoined,
    FileSent,
    MessageSent,
    UserLeft,
}

/*
 * Conference, room, recording, screen-sharing and remote-control DLP event kinds, numbered 1 to 19
 * without gaps. Converting to the domain enum goes by member name, so a new member needs its own
 * arm in that switch.
 */
namespace TelnoVik.Talk.Dlp.Common.Models;

public enum DlpEventType
{
    UserConnected = 1,
    UserDisconnected = 2,

    RoomMessageSent = 3,
    RoomPrivateMessageSent = 4,
    
    RecordingStarted = 5,
    RecordingStopped = 6,
    RecordingReady = 7,
    
    ScreenSharingStarted = 8,
    ScreenSharingStopped = 9,

    ConferenceStarted = 10,
    ConferenceEnded = 11,

    RoomFileSent = 12,
    RoomPrivateFileSent = 13,

    RecordingOpened = 14,
    RecordingArtifactDownloaded = 15,
    RecordingViewStarted = 16,
    TranscriptionReady = 17,

    RemoteControlStarted = 18,
    RemoteControlEnded = 19,
}

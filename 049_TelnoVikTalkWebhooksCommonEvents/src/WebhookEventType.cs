/*
 * Event codes numbered from 1, so the default value 0 names no event.
 */
namespace TelnoVik.Talk.Webhooks.Common.Events;

public enum WebhookEventType
{
    RecordingCompleted = 1,
    TranscriptionReady = 2,
    UserConnectedToRoom = 3,
    UserDisconnectedFromRoom = 4,
    ConferencesStarted = 5,
    ConferencesFinished = 6
}

namespace Talk.Platform.Common.Events;

/// <summary>
/// Enumeration of webhook event types.
/// </summary>
public enum WebhookEventType
{
	/// <summary>
	/// Recording completed - room recording finished successfully.
	/// </summary>
	RecordingCompleted = 1,

	/// <summary>
	/// Transcription ready - transcript is generated and ready.
	/// </summary>
	TranscriptionReady = 2,

	/// <summary>
	/// User connected to room - one more user connected to the room.
	/// </summary>
	UserConnectedToRoom = 3,

	/// <summary>
	/// User disconnected from room - one less user remains in the room.
	/// </summary>
	UserDisconnectedFromRoom = 4,

	/// <summary>
	/// Artifacts ready - meeting artifacts became available after recording processing.
	/// </summary>
	ArtifactsReady = 5,
}

namespace TelnoVik.Talk.BroadcastingService.Client;

public interface IBroadcastingServiceApiClient
{
    Task MarkArtifactsAsLoaded(string broadcastingTaskId);

    Task ErrorLoadingArtifacts(string broadcastingTaskId);

    /// <summary>
    /// Only the recorder key goes in the route; the domain URL and task id travel as query-string
    /// values.
    /// </summary>
    Task MarkAudioNotCaptured(string recorderKey, string domainUrl, string broadcastingTaskId);

    /// <summary>
    /// The payload stream is sent as the request body, so the caller keeps it open until the task
    /// completes.
    /// </summary>
    Task LoadRecorderAudio(string recorderKey, string domainUrl, string broadcastingTaskId, Stream payload);

    Task LoadRecorderVideo(string recorderKey, string domainUrl, string broadcastingTaskId, Stream payload);

    /// <summary>
    /// Read-only check that callers can make before uploading audio or video for the task.
    /// </summary>
    Task<bool> CanLoadArtifacts(string broadcastingTaskId);

    Task<bool> StartVideoEditorWorkflow(string recordingId, int version);

    Task<bool> StartVideoEditorCleanupWorkflow(string recordingId, int version);

    Task<bool> StartSummaryAgent(string taskId);

    Task<bool> StartScenarioAgent(string runId);

    Task TerminateScenarioAgent(string runId);
}

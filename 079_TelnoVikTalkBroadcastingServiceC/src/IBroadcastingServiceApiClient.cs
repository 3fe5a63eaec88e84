using TelnoVik.Talk.Client.Common;

namespace TelnoVik.Talk.BroadcastingService.Client;

/// <summary>
/// Every request passes through the correlation-id handler, so calls made here can be traced
/// alongside the caller's own request.
/// </summary>
[HttpClient("Talk.BroadcastingService", options => options.AppendHttpMessageHandler<CorrelationIdDelegatingHandler>())]
public interface IBroadcastingServiceApiClient
{
    [Post("/broadcasting/task/{broadcastingTaskId}/mark-artifacts-loaded")]
    Task MarkArtifactsAsLoaded([AliasAs("broadcastingTaskId")] string broadcastingTaskId);

    [Post("/broadcasting/task/{broadcastingTaskId}/error-loading-artifacts")]
    Task ErrorLoadingArtifacts([AliasAs("broadcastingTaskId")] string broadcastingTaskId);

    /// <summary>
    /// Only the task id goes in the route; the recorder key and domain URL travel as query-string
    /// values.
    /// </summary>
    [Post("/broadcasting/task/{broadcastingTaskId}/mark-audio-not-captured")]
    Task MarkAudioNotCaptured([AliasAs("recorderKey"), InQuery] string recorderKey, [AliasAs("domainUrl"), InQuery] string domainUrl, [AliasAs("broadcastingTaskId")] string broadcastingTaskId);

    /// <summary>
    /// The payload stream is sent as the request body, so the caller keeps it open until the task
    /// completes.
    /// </summary>
    [Post("/broadcasting/task/{broadcastingTaskId}/load-recorder-audio")]
    Task LoadRecorderAudio([AliasAs("recorderKey"), InQuery] string recorderKey, [AliasAs("domainUrl"), InQuery] string domainUrl, [AliasAs("broadcastingTaskId")] string broadcastingTaskId, [FromBody] Stream payload);

    [Post("/broadcasting/task/{broadcastingTaskId}/load-recorder-video")]
    Task LoadRecorderVideo([AliasAs("recorderKey"), InQuery] string recorderKey, [AliasAs("domainUrl"), InQuery] string domainUrl, [AliasAs("broadcastingTaskId")] string broadcastingTaskId, [FromBody] Stream payload);

    /// <summary>
    /// Read-only check that callers can make before uploading audio or video for the task.
    /// </summary>
    [Get("/broadcasting/task/{broadcastingTaskId}/can-load-artifacts")]
    Task<bool> CanLoadArtifacts([AliasAs("broadcastingTaskId")] string broadcastingTaskId);

    [Post("/broadcasting/start-video-editor-workflow")]
    Task<bool> StartVideoEditorWorkflow([AliasAs("recordingId"), InQuery] string recordingId, [AliasAs("version"), InQuery] int version);

    [Post("/broadcasting/start-video-editor-cleanup-workflow")]
    Task<bool> StartVideoEditorCleanupWorkflow([AliasAs("recordingId"), InQuery] string recordingId, [AliasAs("version"), InQuery] int version);

    [Post("/broadcasting/start-summary-agent")]
    Task<bool> StartSummaryAgent([AliasAs("taskId"), InQuery] string taskId);

    [Post("/broadcasting/start-scenario-agent")]
    Task<bool> StartScenarioAgent([AliasAs("runId"), InQuery] string runId);

    /// <summary>
    /// This route sits under "/scenario-agent" rather than "/broadcasting", unlike every other call
    /// here.
    /// </summary>
    [Post("/scenario-agent/agents/{runId}/terminate")]
    Task TerminateScenarioAgent([AliasAs("runId")] string runId);
}

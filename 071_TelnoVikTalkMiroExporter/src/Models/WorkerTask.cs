/*
 * Models an export task, its lifecycle states and the state snapshot reported for it. Numbering
 * starts at 1, so the default enum value 0 matches no named state.
 */
namespace TelnoVik.Talk.MiroExporter.Models;

public enum WorkerTaskStateEnum
{
    Scheduled = 1,

    Completed = 2,
    Error = 3,
    UnconfirmedError = 4,
}

public record WorkerTask(
    string WorkerName,
    string TaskId,
    string AccessToken,
    string BoardId,
    Dictionary<string, string>? MetaInfo,
    WorkerTaskStateEnum CurrentState,
    int RetryCount = 0);

public record WorkerTaskState(
    string TaskId,
    string WorkerName,
    string BoardId,
    WorkerTaskStateEnum State)
{
    public string? ErrorMessage { get; init; }
}

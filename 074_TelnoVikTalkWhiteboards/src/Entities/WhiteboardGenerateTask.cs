/*
 * Persists the state of a board generation task, including error details, with ids kept as
 * strings.
 */
using Backyard.Data;

using TelnoVik.Talk.Whiteboards.Enums;

namespace TelnoVik.Talk.Whiteboards.Entities;

public class WhiteboardGenerateTask : IHasPrimaryKey<string>
{
    public string? Id { get; init; }

    public string? DomainId { get; init; }

    public string? WhiteboardKey { get; init; }

    public string? TaskId { get; init; }

    public WhiteboardGenerateTaskState State { get; init; }

    public string? ErrorCode { get; init; }

    public string? ErrorMessage { get; init; }

    public DateTime CreatedDate { get; init; }

    /// <summary>
    /// Id and the error fields are left unset. The boardId argument goes into WhiteboardKey, State
    /// starts as Processing, and CreatedDate is the current UTC time.
    /// </summary>
    public static WhiteboardGenerateTask CreateProcessing(string taskId, string domainId, string boardId)
    {
        return new WhiteboardGenerateTask
        {
            TaskId = taskId,
            DomainId = domainId,
            WhiteboardKey = boardId,
            State = WhiteboardGenerateTaskState.Processing,
            CreatedDate = DateTime.UtcNow,
        };
    }
}

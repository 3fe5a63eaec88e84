/*
 * Holds whiteboard totals split into blocked and active counts.
 */
namespace TelnoVik.Talk.Whiteboards.Models;

public record WhiteboardsCountResult(
    int TotalCount,
    int BlockedCount,
    int ActiveCount);

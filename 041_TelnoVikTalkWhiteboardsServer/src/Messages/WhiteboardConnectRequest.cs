/*
 * Request to join a board with an optional replay length; Validate rejects only a null or empty
 * BoardId.
 */
using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.Server.Messages;

public record WhiteboardConnectRequest(string BoardId, uint? ReplaySeconds) : IBoardId
{
    public void Validate()
    {
        if (string.IsNullOrEmpty(BoardId))
            throw new InvalidOperationException("Не указан параметр BoardId");
    }
}

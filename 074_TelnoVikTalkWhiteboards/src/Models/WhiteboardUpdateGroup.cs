/*
 * Groups a batch of property updates for one board, optionally tagged with domain and session ids.
 * Each constructor fills fewer fields than the one before, and any field it does not set stays
 * null.
 */
using TelnoVik.Talk.Whiteboards.Properties;

namespace TelnoVik.Talk.Whiteboards.Models;

public class WhiteboardUpdateGroup : IBoardId
{
    /// <summary>
    /// Upper bound on Update entries: 500 passes, 501 throws in Validate.
    /// </summary>
    private const int MaxUpdatesPerGroup = 500;

    public WhiteboardUpdateGroup(
        string? domainId,
        string sessionId,
        string boardId,
        List<WhiteboardPropertyBase> update)
    {
        DomainId = domainId;
        SessionId = sessionId;
        BoardId = boardId;
        Update = update;
    }

    public WhiteboardUpdateGroup(
        string? domainId,
        string boardId,
        List<WhiteboardPropertyBase> update)
    {
        DomainId = domainId;
        BoardId = boardId;
        Update = update;
    }

    public WhiteboardUpdateGroup(
        string boardId,
        List<WhiteboardPropertyBase> update)
    {
        BoardId = boardId;
        Update = update;
    }

    /// <summary>
    /// Leaves every property null, so Update must be assigned before Validate reads its Count.
    /// </summary>
    public WhiteboardUpdateGroup()
    {
    }

    public string DomainId { get; set; }
    public string SessionId { get; set; }

    public string BoardId { get; set; }

    public List<WhiteboardPropertyBase> Update { get; set; }

    public void Validate()
    {
        // Rejects both null and empty board ids before checking the batch size.
        if (string.IsNullOrEmpty(BoardId))
            throw new InvalidOperationException("Не указан параметр BoardId");
        
        if (Update.Count > MaxUpdatesPerGroup)
            throw new InvalidOperationException($"Количество обновлений в одном сообщении не может превышать {MaxUpdatesPerGroup}");
    }
}

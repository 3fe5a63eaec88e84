/*
 * Keeps whiteboard disconnect events in memory in a concurrent set. Each record carries domain,
 * board, link and session identity plus a UTC timestamp taken when the record is built. The
 * service adds, lists and removes these records.
 */
using TelnoVik.Talk.Common.Data.Collections;
using TelnoVik.Talk.Whiteboards.Server.Sender;

namespace TelnoVik.Talk.Whiteboards.Server.Session;

public record WhiteboardDisconnectEvent(string DomainId, string WhiteboardKey, string WhiteboardLinkKey, string SessionId, string SessionHash)
{
    /// <summary>
    /// EventDate is part of record equality, so two events for the same session created at
    /// different moments are separate entries in the set.
    /// </summary>
    public DateTime EventDate { get; init; } = DateTime.UtcNow;
}

internal class WhiteboardDisconnectEventService : IWhiteboardDisconnectEventService
{
    public void Add(WhiteboardDisconnectEvent whiteboardDisconnectEvent)
    {
        _disconnectEvents.Add(whiteboardDisconnectEvent);
    }

    public IEnumerable<WhiteboardDisconnectEvent> GetAll()
    {
        return _disconnectEvents;
    }

    public void Remove(WhiteboardDisconnectEvent whiteboardDisconnectEvent)
    {
        _disconnectEvents.Remove(whiteboardDisconnectEvent);
    }

    public void Remove(IEnumerable<WhiteboardDisconnectEvent> disconnectEvents)
    {
        foreach (var @event in disconnectEvents)
        {
            Remove(@event);
        }
    }

    private readonly ConcurrentSet<WhiteboardDisconnectEvent> _disconnectEvents = [];
}

/*
 * Contract for a store of whiteboard disconnect events: callers add events, read the whole set,
 * and remove events one at a time or in batches.
 */
using System.Collections.Generic;

namespace TelnoVik.Talk.Whiteboards.Server.Session;

public interface IWhiteboardDisconnectEventService
{
    void Add(WhiteboardDisconnectEvent disconnectEvent);
    IEnumerable<WhiteboardDisconnectEvent> GetAll();
    void Remove(WhiteboardDisconnectEvent disconnectEvent);
    void Remove(IEnumerable<WhiteboardDisconnectEvent> disconnectEvents);
}

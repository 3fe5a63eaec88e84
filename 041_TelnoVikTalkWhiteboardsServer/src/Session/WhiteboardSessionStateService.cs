/*
 * Keeps one shared session state per whiteboard key in a concurrent map. Callers get or lazily
 * create it, and removal discards all member and spotlight data for that whiteboard.
 */
using System.Collections.Concurrent;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Server.Session.State;

namespace TelnoVik.Talk.Whiteboards.Server.Session;

internal class WhiteboardSessionStateService : IWhiteboardSessionStateService
{
    public WhiteboardSessionState GetOrAdd(WhiteboardKey whiteboardKey)
    {
        // Concurrent callers asking for the same key get the same instance.
        return _sessionStates.GetOrAdd(whiteboardKey, _ => new WhiteboardSessionState());
    }

    public void Remove(WhiteboardKey whiteboardKey)
    {
        // Removing a key that is absent does nothing. A caller that still holds the removed state
        // keeps using a detached copy.
        _sessionStates.TryRemove(whiteboardKey, out _);
    }

    private readonly ConcurrentDictionary<WhiteboardKey, WhiteboardSessionState> _sessionStates = new();
}

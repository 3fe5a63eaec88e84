/*
 * Declares per-key access to WhiteboardSessionState: GetOrAdd takes a WhiteboardKey and returns
 * its state, and Remove discards the state for that key.
 */
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Server.Session.State;

namespace TelnoVik.Talk.Whiteboards.Server.Session;

public interface IWhiteboardSessionStateService
{
    WhiteboardSessionState GetOrAdd(WhiteboardKey whiteboardKey);
    void Remove(WhiteboardKey whiteboardKey);
}

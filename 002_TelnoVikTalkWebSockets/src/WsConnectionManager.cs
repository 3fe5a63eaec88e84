/*
 * Keeps live sockets keyed by session id in a concurrent dictionary, and Count feeds the
 * connection metric. AddSocket reuses a resume id or generates a GUID, stamps that id on the
 * socket and replaces any socket already stored under it.
 */
using System.Collections.Concurrent;

namespace TelnoVik.Talk.WebSockets;

public class WsConnectionManager
{
    public int Count => GetAll().Count;
    private readonly ConcurrentDictionary<string, WebSocketWrapper> _sockets = new ConcurrentDictionary<string, WebSocketWrapper>();

    public ICollection<WebSocketWrapper> GetAll()
    {
        return _sockets.Values;
    }

    public string AddSocket(WebSocketWrapper socket, string? session = null)
    {
        var id = string.IsNullOrEmpty(session) ? CreateConnectionId() : session;

        socket.SetSessionId(id);
        RemoveSocket(id);

        _sockets.TryAdd(id, socket);

        return id;
    }

    public void RemoveSocket(string sessionId)
    {
        _sockets.TryRemove(sessionId, out _);
    }

    private static string CreateConnectionId()
    {
        return Guid.NewGuid().ToString();
    }
}

/*
 * Declares the registry of whiteboard servers. It creates or fetches servers by domain and link
 * key, lists the servers of one board, reports active boards and stops.
 */
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.Server;

public interface IWhiteboardsServerFactory
{
    Task<IWhiteboardServer> EnsureServer(string domainId, string whiteboardKey, string whiteboardLinkKey, WhiteboardLinkType whiteboardLinkType);
    IWhiteboardServer GetServer(string domainId, string whiteboardLinkKey);
    void Stop();
    IEnumerable<IWhiteboardServer> GetServers(string domainId, string whiteboardKey);
    IEnumerable<WhiteboardKey> GetActiveWhiteboards();
}

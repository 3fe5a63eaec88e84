/*
 * Shared, settable lifecycle state of the host, read when servers are requested.
 */
using TelnoVik.Talk.Whiteboards.Server.LifeCycle;

namespace TelnoVik.Talk.Whiteboards.Server;

internal class WhiteboardMonitor : IWhiteboardMonitor
{
    public WhiteboardHostLifecycleState HostState { get; set; }
}

/*
 * Exposes the host lifecycle state, readable by anyone but settable only inside this assembly.
 */
using System.Diagnostics.Metrics;
using TelnoVik.Talk.Whiteboards.Server.LifeCycle;

namespace TelnoVik.Talk.Whiteboards.Server;

public interface IWhiteboardMonitor
{
    WhiteboardHostLifecycleState HostState { get; internal set; }
}

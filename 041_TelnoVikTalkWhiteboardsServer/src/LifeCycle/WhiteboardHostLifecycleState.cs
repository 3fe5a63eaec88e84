/*
 * Names the three lifecycle states of a whiteboard host.
 */
namespace TelnoVik.Talk.Whiteboards.Server.LifeCycle;

public enum WhiteboardHostLifecycleState
{
    Starting,
    Started,
    Stopping
}

/*
 * Enum keys that name the timing metrics of the whiteboard update sender.
 */
using TelnoVik.Talk.TelemetryMetrics.Timers;

namespace TelnoVik.Talk.Whiteboards.Server.Sender;

internal enum WhiteboardUpdateSenderTimer
{
    IterationTime,
    SendUpdatePackageTime,
}

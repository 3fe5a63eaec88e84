/*
 * Defines a timer telemetry collector named ws_handler with one timer, OpenBoardTime, which it
 * reports under the key open_board_time.
 */
using TelnoVik.Talk.TelemetryMetrics.Collectors;

namespace TelnoVik.Talk.Whiteboards.Host.WsHandlers.TelemetryCollector;

internal enum WhiteboardWsHandlerTimer
{
    OpenBoardTime,
}

internal class WsHandlerTelemetryCollector : TimerTelemetryCollector<WhiteboardWsHandlerTimer>
{
    public WsHandlerTelemetryCollector()
        : base("ws_handler")
    {
    }

    /// <summary>
    /// Any enum value without a case throws ArgumentOutOfRangeException, so each new timer added to
    /// the enum needs its own key here.
    /// </summary>
    protected override string ToKey(WhiteboardWsHandlerTimer timer) => timer switch
    {
        WhiteboardWsHandlerTimer.OpenBoardTime => "open_board_time",
        _ => throw new ArgumentOutOfRangeException(nameof(timer), timer, null),
    };
}

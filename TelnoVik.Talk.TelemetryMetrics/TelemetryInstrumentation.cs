using System.Diagnostics;

namespace TelnoVik.Talk.TelemetryMetrics;

public class TelemetryInstrumentation : IDisposable
{
    public const string ActivitySourceName = "TelnoVik.Talk";

    /// <summary>
    /// Starts an activity that opens a trace of its own, whatever activity is current, e.g. one per
    /// websocket message instead of all under the long-lived connection request.
    /// </summary>
    public Activity? StartRootActivity(string name)
    {
        var current = Activity.Current;
        Activity.Current = null;
        var activity = _activitySource.StartActivity(name);
        if (activity == null)
            Activity.Current = current;
        return activity;
    }

    public void Dispose() => _activitySource.Dispose();

    private readonly ActivitySource _activitySource = new(ActivitySourceName);
}

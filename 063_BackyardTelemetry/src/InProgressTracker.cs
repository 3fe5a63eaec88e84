/*
 * TrackInProgress returns this after sending the start event. Disposing it sends the matching end
 * event, which decrements the shared counter.
 */
using System;

namespace Backyard.Telemetry;

internal sealed class InProgressTracker : IDisposable
{
    private readonly ITelemetryEventService _telemetryEventService;

    public InProgressTracker(ITelemetryEventService telemetryEventService)
    {
        _telemetryEventService = telemetryEventService;
    }

    public void Dispose()
    {
        _telemetryEventService.SendRequestEnd();
    }
}

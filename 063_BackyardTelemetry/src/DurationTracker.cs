/*
 * Measures one request's duration from construction to Dispose and reports it through SendHandled
 * along with the request context, unless Cancel was called first. It is meant for a using block.
 */
using System;
using System.Diagnostics;

namespace Backyard.Telemetry;

[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public sealed class DurationTracker : IDisposable
{
    private readonly ITelemetryEventService _telemetryEventService;
    private readonly IRequestTelemetryContext _context;
    private readonly long _startingTimestamp;
    private bool _isCancelled;

    public DurationTracker(ITelemetryEventService telemetryEventService, IRequestTelemetryContext context)
    {
        _telemetryEventService = telemetryEventService;
        _context = context;
        // Stores raw Stopwatch ticks. GetElapsedTime turns the difference into a TimeSpan when
        // Dispose runs.
        _startingTimestamp = Stopwatch.GetTimestamp();
    }

    public void Cancel()
    {
        _isCancelled = true;
    }

    public void Dispose()
    {
        if (_isCancelled)
        {
            return;
        }
        var elapsed = Stopwatch.GetElapsedTime(_startingTimestamp);
        _telemetryEventService.SendHandled(_context, elapsed);
    }
}

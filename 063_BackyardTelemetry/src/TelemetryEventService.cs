/*
 * Turns request lifecycle events into metrics on the injected client, all under the HttpRequests
 * prefix. It sends counters for accepted, handled and error events, a timing with request tags for
 * handled duration, and the shared in-progress count.
 */
using System;
using System.Collections.Generic;

namespace Backyard.Telemetry;

internal class TelemetryEventService(ITelemetryClient telemetryClient) : ITelemetryEventService
{
    private readonly ITelemetryClient _telemetryClient = telemetryClient;

    public void SendAccepted()
    {
        _telemetryClient.SendIncrement(TelemetryConstants.HttpMetricsPrefix, "Accepted");
    }

    public void SendHandled(int? statusCode = null)
    {
        // A missing status code is tagged as "-", so the count is still recorded.
        string status = statusCode?.ToString() ?? "-";
        var tags = new List<MetricTag>
        {
            new MetricTag(Tags.StatusCode, status)
        };

        _telemetryClient.SendIncrement(TelemetryConstants.HttpMetricsPrefix, "Handled.Count", tags);
    }

    public void SendHandled(IRequestTelemetryContext context, TimeSpan elapsed)
    {
        _telemetryClient.SendTiming(TelemetryConstants.HttpMetricsPrefix, "Handled.Duration",
            elapsed.TotalMilliseconds, context.GetMetricRequestContext());
    }

    public void SendError()
    {
        _telemetryClient.SendIncrement(TelemetryConstants.HttpMetricsPrefix, "Error");
    }

    public void SendRequestStart()
    {
        // The count after incrementing is sent as a timer value; for example, 3 is sent when two
        // requests were already in progress.
        _telemetryClient.SendTiming(TelemetryConstants.HttpMetricsPrefix, "in_progress",
            InProgressCounter.Instance.Increment());
    }

    public void SendRequestEnd()
    {
        _telemetryClient.SendTiming(TelemetryConstants.HttpMetricsPrefix, "in_progress",
            InProgressCounter.Instance.Decrement());
    }
}

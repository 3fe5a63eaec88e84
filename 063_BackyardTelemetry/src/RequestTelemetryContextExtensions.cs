/*
 * Extension helpers that link request contexts to the event service. TrackInProgress and
 * TrackDuration create disposable trackers, IsIgnoredRoute filters requests against the configured
 * routes, and GetMetricRequestContext builds the tag list sent with duration timings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Backyard.Telemetry;

[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public static partial class RequestTelemetryContextExtensions
{
    /// <summary>
    /// Sends the start event at once. The caller must dispose the returned tracker to send the end
    /// event, or the in-progress count stays raised.
    /// </summary>
    public static IDisposable TrackInProgress(this ITelemetryEventService telemetryEventService)
    {
        ArgumentNullException.ThrowIfNull(telemetryEventService, nameof(telemetryEventService));
        telemetryEventService.SendRequestStart();
        return new InProgressTracker(telemetryEventService);
    }

    public static DurationTracker TrackDuration(this ITelemetryEventService telemetryEventService,
        IRequestTelemetryContext context)
    {
        ArgumentNullException.ThrowIfNull(telemetryEventService, nameof(telemetryEventService));
        ArgumentNullException.ThrowIfNull(context, nameof(context));
        return new DurationTracker(telemetryEventService, context);
    }

    public static bool IsIgnoredRoute(this IRequestTelemetryContext context, TelemetryConfiguration configuration)
    {
        // Skips building a route when no routes are ignored.
        if (configuration.IgnoredRoutes.Count == 0)
        {
            return false;
        }

        RequestRoute requestRoute = context.GetRequestRoute();

        // A route matches by case-insensitive path prefix plus an equal method or "*". For
        // example, ignored "/health" with "*" matches GET "/health/live". Null entries are
        // skipped.
        return configuration.IgnoredRoutes.Any(r =>
            r != null
            && requestRoute.Path.StartsWith(r.Path, StringComparison.OrdinalIgnoreCase)
            && (requestRoute.HttpMethod.Equals(r.HttpMethod, StringComparison.OrdinalIgnoreCase)
                || r.HttpMethod == "*"));
    }

    public static List<MetricTag> GetMetricRequestContext(this IRequestTelemetryContext context)
    {
        List<MetricTag> metricTags =
        [
            new MetricTag(Tags.HttpMethod, context.HttpMethod, false),
            new MetricTag(null, "WithContext", true)
        ];

        // The method keeps its case while the path is lowercased, so GET gives a tag value of
        // "GET_" followed by the lowercased NormalizeMetrics result.
        string requestPath = NormalizeMetrics(context.GetTelemetryPath()).ToLower();
        metricTags.Add(new MetricTag(Tags.RequestPath, $"{context.HttpMethod}_{requestPath}"));

        string clientId = string.IsNullOrWhiteSpace(context.ClientId) ? "unknown" : NormalizeMetrics(context.ClientId);
        metricTags.Add(new MetricTag(Tags.ClientId, clientId));

        return metricTags;
    }

    public static RequestRoute GetRequestRoute(this IRequestTelemetryContext context)
    {
        // A blank telemetry path falls back to Empty, whose path "/" and method "Get" are then
        // checked against the ignored routes.
        return !string.IsNullOrWhiteSpace(context.GetTelemetryPath())
            ? RequestRoute.FromPath(context.GetTelemetryPath(), context.HttpMethod)
            : RequestRoute.Empty;
    }

    private static bool IsLatinOrDigit(char c)
    {
        return c is >= 'a' and <= 'z' or >= 'A' and <= 'Z' or >= '0' and <= '9';
    }
}

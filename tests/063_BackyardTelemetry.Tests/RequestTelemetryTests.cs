/*
 * Tests the request telemetry service built by the base telemetry module, wired to a client that
 * records every metric it is sent. FakeRequest supplies the request data the helpers read. The
 * tests cover the duration timer and its tags, cancelling a timer, the in-progress gauge with the
 * handled counter, and matching requests against ignored routes.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Telemetry.Tests;

public class RecordingTelemetryClient : ITelemetryClient
{
    public List<Metric> Sent { get; } = new();
    public void Send(Metric metric) => Sent.Add(metric);
}

/// <summary>
/// Always reports status 200 and a JSON content type; only method, path and client id vary.
/// </summary>
public class FakeRequest(string method, string path, string? clientId = null) : IRequestTelemetryContext
{
    public string HttpMethod => method;
    public string Path => path;
    public string TelemetryPath => path;
    public string ContentType => "application/json";
    public string? ClientId => clientId;
    public int? StatusCode => 200;
    public string GetTelemetryPath() => path;
}

public class RequestTelemetryTests
{
    private readonly RecordingTelemetryClient _client = new();
    private readonly ITelemetryEventService _events;

    public RequestTelemetryTests()
    {
        var services = new ServiceCollection().AddSingleton<ITelemetryClient>(_client);
        new BaseTelemetryModule().ConfigureDependencies(services);
        _events = services.BuildServiceProvider().GetRequiredService<ITelemetryEventService>();
    }

    [Fact]
    public void TrackDuration_SendsTimerTaggedWithNormalizedRequestPathAndClient()
    {
        using (_events.TrackDuration(new FakeRequest("GET", "/Users/42.json", "web.app")))
        {
        }

        var metric = Assert.Single(_client.Sent);
        Assert.Equal(("HttpRequests", "Handled.Duration", MetricType.Timer), (metric.MetricPrefix, metric.Key, metric.Type));
        // Path and client tags are normalized: lower-cased, with separators replaced by
        // underscores and the method prefixed. So GET /Users/42.json becomes GET__users_42_json,
        // and web.app becomes web_app.
        Assert.Equal(
            [("httpMethod", "GET", false), (null, "WithContext", true), ("requestPath", "GET__users_42_json", true), ("clientId", "web_app", true)],
            metric.Tags!.Select(t => (t.Name, t.Value, t.UseInPath)));
    }

    [Fact]
    public void CancelledDuration_SendsNothing_AndMissingClientIsUnknown()
    {
        var tracker = _events.TrackDuration(new FakeRequest("GET", "/a"));
        // Calling Cancel before Dispose keeps the timer from being sent.
        tracker.Cancel();
        tracker.Dispose();

        Assert.Empty(_client.Sent);
        // A blank client id falls back to unknown in the last context tag.
        Assert.Equal("unknown", new FakeRequest("GET", "/a", " ").GetMetricRequestContext().Last().Value);
    }

    [Fact]
    public void InProgressAndHandledCount_SendGaugeAndStatusTag()
    {
        using (_events.TrackInProgress())
            _events.SendHandled();

        Assert.Equal(["in_progress", "Handled.Count", "in_progress"], _client.Sent.Select(m => m.Key));
        // The gauge is sent on entering and again on disposal, one lower, so the last value is one
        // less than the first.
        Assert.Equal(_client.Sent[0].Value - 1, _client.Sent[2].Value);
        // The handled counter carries a single tag, whose value here is -.
        Assert.Equal("-", _client.Sent[1].Tags!.Single().Value);
    }

    /// <summary>
    /// Matching ignores case and uses the path as a prefix. /healthz and /Health/live both start
    /// with /health, * accepts any method, and /api/health does not start with it.
    /// </summary>
    [Theory]
    [InlineData("/health", "*", "GET", "/healthz", true)]
    [InlineData("/health", "Post", "POST", "/Health/live", true)]
    [InlineData("/health", "Post", "GET", "/health", false)]
    [InlineData("/health", "*", "GET", "/api/health", false)]
    public void IgnoredRoutes_MatchPathPrefixAndMethod(string ignoredPath, string ignoredMethod, string method, string path, bool ignored)
    {
        var configuration = new TelemetryConfiguration();
        configuration.IgnoredRoutes.Add(RequestRoute.FromPath(ignoredPath, ignoredMethod));

        Assert.Equal(ignored, new FakeRequest(method, path).IsIgnoredRoute(configuration));
    }
}

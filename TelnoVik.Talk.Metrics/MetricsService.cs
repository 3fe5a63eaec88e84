/*
 * Turns API call parameters into "api" metrics and either logs them or posts them as JSON.
 * ServiceUrl is read once, in the constructor. Send discards the post's task, and Post catches
 * every exception, so none escapes unobserved.
 */
using System.Net.Http.Json;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using TelnoVik.Talk.Metrics.Entities;

namespace TelnoVik.Talk.Metrics;

/// <summary>
/// Sends in the background, so callers never wait on the metrics service; failures are logged.
/// </summary>
public class MetricsService : IMetricsService
{
    public const string ApiRequestCategory = "api";

    public MetricsService(IOptions<MetricsSettings> settings, IHttpClientFactory httpClientFactory, ILogger<MetricsService> logger)
    {
        _settings = settings.Value;
        _httpClientFactory = httpClientFactory;
        _logger = logger;
    }

    public void Send(Metric metric)
    {
        // An empty string counts as unset, so metrics only go to the log.
        if (string.IsNullOrEmpty(_settings.ServiceUrl))
        {
            _logger.LogInformation("Метрика {metricCategory}.{metricAction} {@metricTags}", metric.Category, metric.MetricAction, metric.Tags);
            return;
        }

        // Post runs on the caller's thread up to its first await, then finishes in the background.
        _ = Post(metric);
    }

    /// <summary>
    /// An unset StatusCode is sent as "0"; null parameters become null tags.
    /// </summary>
    public void Send(string metricAction, MetricsParameters parameters) =>
        Send(Metric.Create(ApiRequestCategory, metricAction, new()
        {
            { "domainId", parameters.DomainId },
            { "applicationId", parameters.ApplicationId },
            { "httpRequestMethod", parameters.HttpRequestMethod },
            { "url", parameters.Url },
            { "statusCode", parameters.StatusCode.ToString() },
        }));

    private async Task Post(Metric metric)
    {
        try
        {
            using var response = await _httpClientFactory.CreateClient(nameof(MetricsService)).PostAsJsonAsync(_settings.ServiceUrl, metric);
            // Turns a non-success answer into an exception, which the catch below logs.
            response.EnsureSuccessStatusCode();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка отправки метрики {metricCategory}.{metricAction}", metric.Category, metric.MetricAction);
        }
    }

    private readonly MetricsSettings _settings;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ILogger<MetricsService> _logger;
}

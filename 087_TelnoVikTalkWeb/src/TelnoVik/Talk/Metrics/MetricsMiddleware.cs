/*
 * Middleware that, once the rest of the pipeline has produced a response, sends an apiRequest
 * metric for requests authenticated as a domain application. The execution context arrives as an
 * InvokeAsync parameter, which ASP.NET Core resolves per request, and supplies the caller. The
 * metric records domain, application, method, path and final status code. Any failure while
 * resolving or sending is logged and not rethrown, so metrics cannot change the response.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Web.Context;
using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Metrics;

public class MetricsMiddleware
{
    private readonly RequestDelegate _next;
    private readonly IMetricsService _metrics;
    private readonly ILogger<MetricsMiddleware> _logger;

    public MetricsMiddleware(
        RequestDelegate next,
        IMetricsService metrics,
        ILogger<MetricsMiddleware> logger)
    {
        _next = next;
        _metrics = metrics;
        _logger = logger;
    }

    public async Task InvokeAsync(HttpContext httpContext, IExecutionContext executionContext)
    {
        // Metrics go out only after _next completes; if the pipeline throws, the exception passes
        // through and no metric is sent.
        await _next(httpContext);

        await SafeSendMetrics(httpContext, executionContext);
    }

    private async Task SafeSendMetrics(HttpContext httpContext, IExecutionContext executionContext)
    {
        try
        {
            // If this context instance already resolved the caller, the stored RequestInfo is
            // returned; otherwise resolution runs now, and a kiosk header with no known domain
            // throws into the catch below.
            var requestInfo = await executionContext.GetRequestInfo();
            if (!requestInfo.IsApplication)
            {
                //note эти метрики должны учитывать только запросы извне
                return;
            }

            _metrics.Send(
                "apiRequest",
                new MetricsParameters
                {
                    DomainId = requestInfo.Application.DomainId,
                    ApplicationId = requestInfo.Application.Id,
                    HttpRequestMethod = httpContext.Request.Method,
                    Url = httpContext.Request.Path.ToString(),
                    StatusCode = httpContext.Response.StatusCode
                });
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Ошибка отправки метрик в Example.Metrics - {errorMessage}", exception.Message);
        }
    }
}

/*
 * Logs the raw request body as UTF-8 text when a request to an endpoint marked with
 * LogRequestErrorAttribute throws further down the pipeline, then rethrows the exception
 * unchanged. Unmarked endpoints pass straight through with no buffering or reading.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;

namespace TelnoVik.Talk.Web.Context.ErrorLogging;

public class ErrorBodyLoggingMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ILogger<ErrorBodyLoggingMiddleware> _logger;

    public ErrorBodyLoggingMiddleware(RequestDelegate next, ILogger<ErrorBodyLoggingMiddleware> logger)
    {
        _next = next;
        _logger = logger;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        // The endpoint feature is set by routing, so the attribute is found only when this
        // middleware runs after routing.
        var endpoint = context.Features.Get<IEndpointFeature>()?.Endpoint;
        var attribute = endpoint?.Metadata.GetMetadata<LogRequestErrorAttribute>();
        if (attribute is null)
        {
            await _next(context);
            return;
        }

        var request = context.Request;
        // Buffering lets the body be read here and again by the handler. leaveOpen keeps the
        // stream alive after the reader is disposed, and resetting Position to 0 rewinds it for
        // the handler.
        request.EnableBuffering();
        string body;
        using (var reader = new System.IO.StreamReader(request.Body, System.Text.Encoding.UTF8, detectEncodingFromByteOrderMarks: false, bufferSize: 1024, leaveOpen: true))
        {
            body = await reader.ReadToEndAsync(context.RequestAborted);
        }
        request.Body.Position = 0;
        try
        {
            await _next(context);
        }
        catch (Exception)
        {
            _logger.LogWarning("Возникла ошибка при обработке запроса. RequestBody: {requestBody}", body);
            throw;
        }
    }
}

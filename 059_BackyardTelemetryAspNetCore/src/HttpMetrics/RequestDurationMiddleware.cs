/*
 * Times each request through the telemetry event service. It skips routes that the telemetry
 * configuration ignores and discards the measurement for 404 responses. The route is checked again
 * after next, when the response and routing data have been filled in, and a route found ignored at
 * that point cancels the measurement.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace Backyard.Telemetry.AspNetCore.HttpMetrics;

internal class RequestDurationMiddleware : IMiddleware
{
	private readonly ITelemetryEventService _telemetryEventService;
	private readonly AspNetCoreTelemetryConfiguration _config;
	private readonly TelemetryConfiguration _telemetryConfiguration;

	public RequestDurationMiddleware(ITelemetryEventService telemetryEventService, IOptions<AspNetCoreTelemetryConfiguration> config, IOptions<TelemetryConfiguration> telemetryConfiguration)
	{
		_telemetryEventService = telemetryEventService;
		_config = config.Value;
		_telemetryConfiguration = telemetryConfiguration.Value;
	}

	/// <inheritdoc />
	public async Task InvokeAsync(HttpContext context, RequestDelegate next)
	{
		// One context per request; it caches the telemetry path once a provider returns a
		// non-empty value.
		var telemetryContext = new RequestTelemetryContext(context, _config);

		if (telemetryContext.IsIgnoredRoute(_telemetryConfiguration))
		{
			await next(context);
			return;
		}

		// The tracker is disposed only when the method ends, after both Cancel checks below.
		using var durationTracker = _telemetryEventService.TrackDuration(telemetryContext);

		try
		{
			await next(context);
		}
		finally
		{
			// This runs in finally, so the re-check also happens when next throws.
			if (telemetryContext.IsIgnoredRoute(_telemetryConfiguration))
				durationTracker.Cancel();
		}
		
		//если ответ 404 то отменяем метрику длительности
		if (context?.Response?.StatusCode == StatusCodes.Status404NotFound)
			durationTracker.Cancel();
	}
}

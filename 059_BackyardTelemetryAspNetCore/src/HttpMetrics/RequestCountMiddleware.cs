/*
 * Counts each request as accepted before the rest of the pipeline runs, and as handled, with its
 * status code, once the pipeline returns.
 */
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace Backyard.Telemetry.AspNetCore.HttpMetrics;

internal class RequestCountMiddleware : IMiddleware
{
	private readonly ITelemetryEventService _telemetryEventService;

	public RequestCountMiddleware(ITelemetryEventService telemetryEventService)
	{
		_telemetryEventService = telemetryEventService;
	}

	/// <inheritdoc />
	public async Task InvokeAsync(HttpContext context, RequestDelegate next)
	{
		_telemetryEventService.SendAccepted();

		await next(context);

		// Skipped when next throws, so a failed request counts as accepted but not as handled.
		_telemetryEventService.SendHandled(context?.Response?.StatusCode);
	}
}

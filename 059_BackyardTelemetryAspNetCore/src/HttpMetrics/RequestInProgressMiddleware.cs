/*
 * Tracks the request as in progress for as long as the rest of the pipeline runs.
 */
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace Backyard.Telemetry.AspNetCore.HttpMetrics;

internal class RequestInProgressMiddleware : IMiddleware
{
	private readonly ITelemetryEventService _telemetryEventService;

	public RequestInProgressMiddleware(ITelemetryEventService telemetryEventService)
	{
		_telemetryEventService = telemetryEventService;
	}

	/// <inheritdoc />
	public async Task InvokeAsync(HttpContext context, RequestDelegate next)
	{
		// The tracking scope ends whether next completes or throws.
		using var _ = _telemetryEventService.TrackInProgress();
		await next(context);
	}
}

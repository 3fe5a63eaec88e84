/*
 * Reports an error for each request that ends with a 5xx status or throws out of the rest of the
 * pipeline.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;

namespace Backyard.Telemetry.AspNetCore.HttpMetrics;

internal class RequestErrorMiddleware : IMiddleware
{
	private readonly ITelemetryEventService _telemetryEventService;

	public RequestErrorMiddleware(ITelemetryEventService telemetryEventService)
	{
		_telemetryEventService = telemetryEventService;
	}

	/// <inheritdoc />
	public async Task InvokeAsync(HttpContext context, RequestDelegate next)
	{
		try
		{
			await next(context);

			// Any status of 500 or above counts, for example 503; 4xx responses do not.
			if (context?.Response?.StatusCode >= StatusCodes.Status500InternalServerError)
				_telemetryEventService.SendError();
		}
		catch (Exception)
		{
			_telemetryEventService.SendError();
			// The exception is rethrown unchanged so outer handlers still see it; either way the
			// error is reported once.
			throw;
		}
	}
}

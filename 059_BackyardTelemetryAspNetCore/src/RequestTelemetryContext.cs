/*
 * Gives the telemetry event service per-request values. Most are read from the HttpContext on each
 * access, and the path and client id come from the configured providers.
 */
using Microsoft.AspNetCore.Http;

namespace Backyard.Telemetry.AspNetCore;

internal class RequestTelemetryContext : IRequestTelemetryContext
{
	private readonly HttpContext _context;
	private readonly AspNetCoreTelemetryConfiguration _configuration;

	public RequestTelemetryContext(
		HttpContext context,
		AspNetCoreTelemetryConfiguration configuration)
	{
		_context = context;
		_configuration = configuration;

		// The method is captured once here; the other properties read the context on each access.
		HttpMethod = context.Request.Method;
	}

	public string HttpMethod { get; }

	public string Path => _context.Request.Path.Value;

	/// <summary>
	/// Unlike GetTelemetryPath, this asks the provider on every access and may return null.
	/// </summary>
	public string TelemetryPath => _configuration.TelemetryPathProvider?.GetTelemetryPath(_context);
	public string ContentType => _context.Response.ContentType;
	public string ClientId => _configuration.ClientIdProvider?.Invoke(_context);
	public int? StatusCode => _context?.Response?.StatusCode;

	private string _telemetryPath;

	/// <summary>
	/// Возвращает путь телеметрии, запоминая его после первого получения; если путь не определён, возвращает путь запроса.
	/// </summary>
	public string GetTelemetryPath()
	{
		// A null or empty result is not cached, so the provider is asked again on the next call,
		// and a path that was unknown before routing can be picked up afterwards.
		if (string.IsNullOrEmpty(_telemetryPath))
			_telemetryPath = _configuration.TelemetryPathProvider?.GetTelemetryPath(_context);

		// Falls back to the raw request path: with no controller route values and no static file,
		// /health is reported as /health.
		return string.IsNullOrEmpty(_telemetryPath) ? Path : _telemetryPath;
	}
}

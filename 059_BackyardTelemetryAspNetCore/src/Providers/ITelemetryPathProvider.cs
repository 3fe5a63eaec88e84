using Microsoft.AspNetCore.Http;
using System;

namespace Backyard.Telemetry.AspNetCore.Providers;

/// <summary>
/// Определяет интерфейс получения пути телеметрии.
/// </summary>
/// <remarks>
/// Примеры:
/// <see cref="RoutePatternProvider"/>, <see cref="ControllerActionProvider"/>.
/// </remarks>
[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public interface ITelemetryPathProvider
{
	/// <summary>
	/// Получает путь телеметрии.
	/// </summary>
	public string GetTelemetryPath(HttpContext context);
}

using Microsoft.AspNetCore.Http;
using System;

namespace Backyard.Telemetry.AspNetCore.Providers;

/// <summary>
/// Получает путь телеметрии по Controller-Action или статическому файлу.
/// </summary>
[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public class ControllerActionProvider : ITelemetryPathProvider
{
	/// <inheritdoc />
	public string GetTelemetryPath(HttpContext context)
	{
		//взять динамический путь (контроллер, действие)
		var path = GetDynamicPath(context);
		// A route-derived path takes precedence over static file detection.
		if (string.IsNullOrEmpty(path) == false)
			return path;

		//проверить контекст на статический файл, если да взять статический путь
		if (context.DoesDescribeStaticFile())
			return RequestRoute.StaticFile.Path;

		//если ничего не пошло так не определяя путь (тогда телеметрия по этому пути записываться не будет).
		return null;
	}

	private static string GetDynamicPath(HttpContext context)
	{
		var routeValues = context.Request.RouteValues;
		if (routeValues == null)
			return null;

		var controller = routeValues.TryGetValue("controller", out var rawController) ? (string)rawController : null;
		var action = routeValues.TryGetValue("action", out var rawAction) ? (string)rawAction : null;
		if (controller == null && action == null)
			return null;

		// An action equal to the HTTP method, such as "Get" on GET, is dropped, so "/orders/Get"
		// is reported as "/orders".
		if (action != null && action.Equals(context.Request.Method, StringComparison.OrdinalIgnoreCase) == false)
			return $"/{controller}/{action}";

		// An action without a controller, when it matches the method, gives no path.
		if (controller == null)
			return null;

		return $"/{controller}";
	}
}

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Routing;
using System;

namespace Backyard.Telemetry.AspNetCore.Providers;

/// <summary>
/// Пример <see cref="ITelemetryPathProvider"/>, определяющий метрику пути телеметрии по `шаблону маршрута`.
/// </summary>
/// <remarks>
/// Из минусов:
/// - нужно в `UseEndpoints` прописать соответствие запросов (и маршрутов), нужно вручную прописать все маршруты этого сервиса;
/// - кэшировать тот факт, что `IEndpointFeature` уже был вызван;
/// - кэшировать паттерн `RegexPattern`;
/// - кэширвать какие конечные точки обрабатывают статические файлы.
///
/// </remarks>
/// <example>
/// Пример получения `RoutePattern` и `IEndpointFeature`:
/// https://github.com/aspnet/Routing/blob/527278535149a09a9f0db28e03efeaba10b3efa0/src/Microsoft.AspNetCore.Routing/Matching/DataSourceDependentMatcher.cs#L122
/// Пример использования `RegexPattern`:
/// https://github.com/open-telemetry/opentelemetry-dotnet-contrib/blob/1b8e037be2feb85d3c866789b0fc377e216e6e13/src/OpenTelemetry.Instrumentation.AspNetCore/TelemetryMiddleware.cs#L394
/// </example>
[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public class RoutePatternProvider : ITelemetryPathProvider
{
	/// <inheritdoc />
	public string GetTelemetryPath(HttpContext context)
	{
		//проверить фичкой знает ли endpoint маршрут
		if (context.Features[typeof(IEndpointFeature)] is IEndpointFeature endpointFeature &&
		    endpointFeature.Endpoint is RouteEndpoint endpoint)
			return endpoint?.RoutePattern?.RawText;

		//проверить на статический файл
		if (context.DoesDescribeStaticFile())
		{
			// All static files share one path so that file names do not each create a separate
			// series.
			return RequestRoute.StaticFile.Path;
		}

		//если ничего не пошло так не определяя путь (тогда телеметрия по этому пути записываться не будет).
		return null;
	}
}

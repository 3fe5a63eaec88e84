using Backyard.Telemetry.AspNetCore.Providers;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.Telemetry.AspNetCore;

/// <summary>
/// Расширения для конфигурации.
/// </summary>
/// <example>
/// Для даного сервиса:
/// services.SetClientIdProvider(SampleClientIdProvider);
/// ..
/// private static string SampleClientIdProvider(HttpContext context)
/// {
/// return context.Features.TryGet(out TelemetryClientIdFeature claims) ? claims.Identifier : null;
/// }
/// </example>
[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public static class ConfigurationExtensions
{
    /// <summary>
    /// Устанавливает переопределяющий п.у. получение идентификатора клиента.
    /// </summary>
    public static IServiceCollection SetClientIdProvider(
        this IServiceCollection services,
        Func<HttpContext, string> func)
    {
        // Each call adds another Configure action; they run in registration order, so the last
        // non-null provider wins, and null is ignored by the setter.
        return services
            .Configure<AspNetCoreTelemetryConfiguration>
            (
                x => x.ClientIdProvider = func
            );
    }

    /// <summary>
    /// Запустить модуль телеметрии при старте приложении.
    /// </summary>
    public static IServiceCollection RunTelemetryOnStartup(this IServiceCollection services)
    {
        return services.Configure<AspNetCoreTelemetryConfiguration>(x => x.RunOnStartup = true);
    }

    /// <summary>
    /// Устанавливает переопределяющий п.у. получение пути телеметрии.
    /// </summary>
    public static IServiceCollection SetTelemetryPathProvider(
        this IServiceCollection services,
        ITelemetryPathProvider provider)
    {
        // A null provider is stored as is; then RequestTelemetryContext falls back to the raw
        // request path.
        return services.Configure<AspNetCoreTelemetryConfiguration>(x => x.TelemetryPathProvider = provider);
    }
}

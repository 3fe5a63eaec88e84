using Backyard.Telemetry.AspNetCore.Providers;
using Microsoft.AspNetCore.Http;
using System;

namespace Backyard.Telemetry.AspNetCore;

/// <summary>
/// Конфигурация телеметрии для ASP.NET Core.
/// </summary>
[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public class AspNetCoreTelemetryConfiguration
{
    /// <summary>
    /// Функция получения идентификатора клиента из HTTP-контекста. Значение в аутентификации по `client_id`.
    /// </summary>
    public Func<HttpContext, string> ClientIdProvider
    {
        get => _clientIdProvider;
        set
        {
            // A null assignment is ignored, so the provider is never null and the default
            // claim-based lookup stays in place.
            if (value != null)
                _clientIdProvider = value;
        }
    }

    /// <summary>
    /// Реализация <see cref="ITelemetryPathProvider"/>, определяющая путь маршрута для телеметрии.
    /// По умолчанию используется <see cref="ControllerActionProvider"/>.
    /// </summary>
    public ITelemetryPathProvider TelemetryPathProvider { get; set; } = new ControllerActionProvider();

    /// <summary>
    /// Определяет, запускается ли модуль телеметрии при старте приложения. По умолчанию - нет.
    /// </summary>
    public bool RunOnStartup { get; set; }

    /// <summary>
    /// Returns null when the user has no "client_id" claim; callers must accept a null client id.
    /// </summary>
    private static string GetDefaultClientId(HttpContext context) => NormalizeMetricName(context.User.FindFirst("client_id")?.Value);

    private static string NormalizeMetricName(string metricName)
    {
        // Dots become underscores, for example "web.app" gives "web_app"; a null input stays null.
        metricName = metricName?.Replace('.', '_');
        return metricName;
    }

    private Func<HttpContext, string> _clientIdProvider = GetDefaultClientId;
}

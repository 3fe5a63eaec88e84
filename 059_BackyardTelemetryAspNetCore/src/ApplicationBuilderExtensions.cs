using Backyard.Telemetry.AspNetCore.HttpMetrics;
using Microsoft.AspNetCore.Builder;
using System;

namespace Backyard.Telemetry.AspNetCore;

/// <summary>
/// Расширения для IApplicationBuilder
/// </summary>
public static class ApplicationBuilderExtensions
{
	/// <summary>
    /// Добавляет в конвейер ASP.NET Core middleware для сбора телеметрии HTTP-запросов.
    /// </summary>
    /// <param name="builder">
    /// Экземпляр <see cref="IApplicationBuilder"/> приложения ASP.NET Core.
    /// </param>
    /// <returns>
    /// Экземпляр <see cref="IApplicationBuilder"/> для дальнейшей настройки конвейера.
    /// </returns>
    /// <remarks>
    /// Метод устанавливает middleware, собирающие:
    /// количество входящих запросов, число обработанных запросов, длительность обработки,
    /// число одновременно выполняющихся запросов и ошибки уровня сервера.
    ///
    /// После вызова возвращённый <see cref="IApplicationBuilder"/> можно использовать
    /// для добавления остального конвейера обработки запросов.
    /// </remarks>
    [Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
    public static IApplicationBuilder UseTelemetry(this IApplicationBuilder builder)
    {
	    // Fails fast on a null builder instead of failing later inside UseMiddleware.
	    ArgumentNullException.ThrowIfNull(builder);

        // Order matters: the error middleware is outermost, so it sees exceptions from every later
        // middleware and the rest of the pipeline; the request counter is innermost and runs
        // closest to the application code added after this call.
        return builder
            .UseMiddleware<RequestErrorMiddleware>()
            .UseMiddleware<RequestDurationMiddleware>()
            .UseMiddleware<RequestInProgressMiddleware>()
            .UseMiddleware<RequestCountMiddleware>();
	}
}

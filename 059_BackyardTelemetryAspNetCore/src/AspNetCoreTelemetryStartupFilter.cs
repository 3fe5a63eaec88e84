/*
 * Puts the telemetry middleware in front of the application's own pipeline when the
 * configuration's RunOnStartup flag is set, and otherwise returns the pipeline unchanged.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Options;
using System;

namespace Backyard.Telemetry.AspNetCore;

/// <summary>
/// Фильтр start up
/// </summary>
[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public class AspNetCoreTelemetryStartupFilter : IStartupFilter
{
	private readonly AspNetCoreTelemetryConfiguration _configuration;

    public AspNetCoreTelemetryStartupFilter(IOptions<AspNetCoreTelemetryConfiguration> configuration)
    {
	    // The options value is read once here, so RunOnStartup is fixed for the lifetime of this
	    // filter.
	    _configuration = configuration.Value;
	}

    /// <inheritdoc />
    public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next)
    {
	    //если запуск не на старте выходим
	    if (_configuration.RunOnStartup == false)
		    return next;
        
        return
        (
		    builder =>
            {
			    // Telemetry goes in before next runs, so it wraps every middleware the app adds
			    // later.
			    builder.UseTelemetry();

			    next(builder);
            }
	    );
    }
}

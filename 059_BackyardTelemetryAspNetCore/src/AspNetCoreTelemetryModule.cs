/*
 * Registers the services that the HTTP telemetry middleware needs, in a module that depends on
 * BaseTelemetryModule.
 */
using Backyard.Modules;
using Backyard.Telemetry.AspNetCore.HttpMetrics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;

namespace Backyard.Telemetry.AspNetCore;

/// <summary>
/// Модуль телеметрии ASP.NET Core
/// </summary>
[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
[DependsOn(typeof(BaseTelemetryModule))]
public class AspNetCoreTelemetryModule : IModule
{
	/// <inheritdoc />
	public void ConfigureDependencies(IServiceCollection dependencies)
	{
		// These types implement IMiddleware, so UseMiddleware resolves them from the container for
		// each request; without these registrations that resolution fails.
		dependencies
			.AddScoped<RequestErrorMiddleware>()
			.AddScoped<RequestInProgressMiddleware>()
			.AddScoped<RequestCountMiddleware>()
			.AddScoped<RequestDurationMiddleware>();

		// Lets the startup filter add the middleware ahead of the app's pipeline when RunOnStartup
		// is set.
		dependencies.AddTransient<IStartupFilter, AspNetCoreTelemetryStartupFilter>();
		// TryAdd keeps any IContentTypeProvider that is already registered; the static-file check
		// resolves it to map a path extension to a content type.
		dependencies.TryAddSingleton<IContentTypeProvider, FileExtensionContentTypeProvider>();
	}
}

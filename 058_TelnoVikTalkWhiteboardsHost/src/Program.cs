/*
 * Builds and runs the whiteboards web host. The builder adds custom app configuration, Serilog
 * logging read from configuration, Sentry and the Startup class, then hands
 * TalkWhiteboardsHostModule to UseBackyard. Main finishes setup on the built service provider
 * before Run blocks.
 */
using Backyard.Hosting.Microsoft;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Talk.Platform.Common.Configuration;
using TelnoVik.Talk.Common.Host.Extensions;
using TelnoVik.Talk.Whiteboards.Host.Extensions;

namespace TelnoVik.Talk.Whiteboards.Host;

public class Program
{
    public static void Main(string[] args)
    {
        var host = CreateHostBuilder(args).Build();
        // These steps need host.Services, which exists only after Build, so they must sit between
        // Build and Run.
        host.Services.ConfigureHostedServiceStoppingOrder();
        host.Services.ConfigureHostTelemetry();
        host.Run();
    }

    public static IHostBuilder CreateHostBuilder(string[] args)
    {
        // The default logging providers are cleared before Serilog is plugged in. With
        // preserveStaticLogger set to false, the logger built from configuration replaces the
        // static Serilog logger.
        return Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder(args)
                   .ConfigureAppConfigurationCustom<Program>()
                   .ConfigureLogging(logging => { logging.ClearProviders(); })
                   .UseSerilog((hosingContext, loggerConfig) => { loggerConfig.ReadFrom.Configuration(hosingContext.Configuration); }, preserveStaticLogger: false, writeToProviders: true)
                   .ConfigureWebHostDefaults(webBuilder => { webBuilder.UseConfiguredSentry().UseStartup<Startup>(); })
                   .UseBackyard<TalkWhiteboardsHostModule>()
                   .ValidateOnBuild();
    }
}

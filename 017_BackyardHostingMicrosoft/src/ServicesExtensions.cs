/*
 * Registers Backyard modules into dependency injection. AddBackyardModules builds a ModuleManager
 * over the service collection, using a default provider factory whose validation follows the
 * configuration, and then runs Configure for the startup module type. UseBackyard defers that
 * registration into the host's ConfigureServices, adds the hosted service that starts modules at
 * host start, and may swap the host's provider factory for a validating one.
 */
using Backyard.Configuration;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Backyard.Hosting.Microsoft;

public static class ServicesExtensions
{
    [Obsolete("Стоит использовать метод services.AddBackyard(). Будет убрано в v4")]
    public static IServiceCollection AddBackyardModules<TStartupModule>(
        this IServiceCollection services,
        ModuleManagerConfiguration? config = null)
        where TStartupModule : IModule, new()
    {
        services.AddOptions();

        var moduleManager = new ModuleManager(
            services,
            new DefaultServiceProviderFactory(
                new ServiceProviderOptions
                {
                    ValidateScopes = true,
                    ValidateOnBuild = config?.DependencyVerification != VerificationMode.None
                }
            ),
            config);

        moduleManager.Configure<TStartupModule>();


        return services;
    }

    [Obsolete("Стоит использовать метод services.AddBackyard(). Будет убрано в v4")]
    public static IHostBuilder UseBackyard<TStartupModule>(
        this IHostBuilder hostBuilder,
        ModuleManagerConfiguration? config = null)
        where TStartupModule : IModule, new()
    {
        hostBuilder.ConfigureServices((_, services) =>
        {
            // This lambda runs later, when the host builds, so the check below sees config as the
            // caller passed it, and a null config skips the factory swap.
            config ??= new()
            {
                DependencyVerification = VerificationMode.Safe,
            };
            services.AddTransient<IHostedService, BackyardHostedService>();
            services.AddBackyardModules<TStartupModule>(config);
        });
        
        if (config is not null && config.DependencyVerification == VerificationMode.Safe)
            hostBuilder.UseServiceProviderFactory(_ =>
                new DefaultServiceProviderFactory(
                    new ServiceProviderOptions
                    {
                        ValidateScopes = true,
                        ValidateOnBuild = true,
                    }
                )
            );
        
        return hostBuilder;
    }
}

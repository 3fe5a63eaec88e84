/*
 * When EnvironmentSettings.IsOnPrem() is true, neither the monitor nor the sync service is
 * registered. Otherwise one shared monitor instance is written by the hosted service and read by
 * its consumers.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Ntp.Configuration;

namespace TelnoVik.Talk.Ntp;

public class NtpModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        if (EnvironmentSettings.IsOnPrem())
            return;

        dependencies.AddSingleton<INtpInfoMonitor, NtpInfoMonitor>();
        dependencies.AddHostedService<NtpSyncHostedService>();
    }
}

/*
 * Binds the "Experiments" section to ExperimentsSettings and registers one shared
 * ExperimentService, which reads those settings through an options monitor.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Experiments.Models;
using TelnoVik.Talk.Experiments.Services;

namespace TelnoVik.Talk.Experiments;

public class ExperimentsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddOptions<ExperimentsSettings>().BindConfiguration(ExperimentsSettings.SectionName);
        dependencies.AddSingleton<IExperimentService, ExperimentService>();
    }
}

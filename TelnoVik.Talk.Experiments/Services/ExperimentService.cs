using Microsoft.Extensions.Options;
using TelnoVik.Talk.Experiments.Models;

namespace TelnoVik.Talk.Experiments.Services;

/// <summary>
/// An experiment is on when settings enable it for everyone or list the checked custom property;
/// one missing from settings is off. Settings are read on every check, so a reload applies at once.
/// </summary>
public class ExperimentService : IExperimentService
{
    public ExperimentService(IOptionsMonitor<ExperimentsSettings> settings)
    {
        _settings = settings;
    }

    public Task<bool> IsExperimentEnabled(string experimentName, ExperimentOptions? options = null)
    {
        if (!_settings.CurrentValue.TryGetValue(experimentName, out var experiment))
            return Task.FromResult(false);

        return Task.FromResult(experiment.Enabled
                               || options?.CustomProperty != null && experiment.CustomProperties.Contains(options.CustomProperty, StringComparer.OrdinalIgnoreCase));
    }

    private readonly IOptionsMonitor<ExperimentsSettings> _settings;
}

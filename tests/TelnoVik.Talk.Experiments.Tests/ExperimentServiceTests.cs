/*
 * Builds the experiments module over an in-memory configuration and checks IsExperimentEnabled for
 * each case. An experiment with Enabled set is on for any property, one with CustomProperties is
 * on only for a listed property, and an experiment missing from configuration is off.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Experiments.Models;
using TelnoVik.Talk.Experiments.Services;

namespace TelnoVik.Talk.Experiments.Tests;

public class ExperimentServiceTests
{
    [Theory]
    [InlineData("EnableSendingPresenceEvents", "domain-1", true)]
    [InlineData("EnableSendingPresenceEvents", "domain-2", false)]
    [InlineData("EnableSendingPresenceEvents", null, false)]
    [InlineData("EnableReceivingPresenceEvents", "domain-2", true)]
    [InlineData("Unknown", "domain-1", false)]
    public async Task Experiment_is_on_for_everyone_or_for_listed_properties(string name, string? property, bool expected)
    {
        // The listed property is upper-case while the case passes "domain-1", so the expected true
        // shows the match ignores case. A null property matches no list entry.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Experiments:EnableSendingPresenceEvents:CustomProperties:0"] = "DOMAIN-1",
            ["Experiments:EnableReceivingPresenceEvents:Enabled"] = "true",
        }).Build();
        var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
        new ExperimentsModule().ConfigureDependencies(services);
        using var provider = services.BuildServiceProvider();

        var enabled = await provider.GetRequiredService<IExperimentService>().IsExperimentEnabled(name, new ExperimentOptions { CustomProperty = property });

        Assert.Equal(expected, enabled);
    }
}

/*
 * Extension methods that decide per domain whether the presence-event features are on: sending,
 * receiving and saving received events. Each method first checks whether the process is the
 * Playwright test runner and, if so, returns false without querying the experiment service.
 * Otherwise it asks IExperimentService about a fixed experiment name and passes the domain id as
 * the custom property.
 */
using System.Threading.Tasks;

using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Experiments.Models;
using TelnoVik.Talk.Experiments.Services;

namespace TelnoVik.Talk.EventBus.Client.Extensions;

public static class ExperimentServiceExtensions
{
    public static async Task<bool> IsEnabledSendingPresenceEvents(this IExperimentService experimentService, string domainId)
    {
        // Short-circuits test runs, so sending stays off there whatever the experiment says.
        if (EnvironmentSettings.IsPlaywrightTestsRunner())
            return false;

        // The domain id as CustomProperty lets the same flag give different answers for different
        // domains.
        return await experimentService.IsExperimentEnabled("EnableSendingPresenceEvents", new ExperimentOptions
        {
            CustomProperty = domainId
        });
    }

    public static async Task<bool> IsEnabledReceivingPresenceEvents(this IExperimentService experimentService, string domainId)
    {
        if (EnvironmentSettings.IsPlaywrightTestsRunner())
            return false;

        return await experimentService.IsExperimentEnabled("EnableReceivingPresenceEvents", new ExperimentOptions
        {
            CustomProperty = domainId
        });
    }

    public static async Task<bool> IsEnabledSaveReceivedPresenceEvents(this IExperimentService experimentService, string domainId)
    {
        // Saving received events is gated by its own flag, separate from the receiving flag.
        if (EnvironmentSettings.IsPlaywrightTestsRunner())
            return false;

        return await experimentService.IsExperimentEnabled("EnableSaveReceivedPresenceEvents", new ExperimentOptions
        {
            CustomProperty = domainId
        });
    }
}

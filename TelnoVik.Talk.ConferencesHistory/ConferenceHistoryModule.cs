/*
 * Wires conference history: its Mongo map, a repository, a clock, and the service that finds or
 * starts a room's conference.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using TelnoVik.Talk.ConferencesHistory.Entities;
using TelnoVik.Talk.ConferencesHistory.Maps;
using TelnoVik.Talk.ConferencesHistory.Services;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.ConferencesHistory;

public class ConferenceHistoryModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<ConferenceHistory, ConferenceHistoryMap>();
        dependencies.AddSingleton<IExtendedRepository<ConferenceHistory>, ExtendedRepository<ConferenceHistory>>();
        // TryAdd leaves any TimeProvider registered earlier in place, so the system clock is used
        // only as a fallback.
        dependencies.TryAddSingleton(TimeProvider.System);
        dependencies.AddSingleton<IConferencesHistoryService, ConferencesHistoryService>();
    }
}

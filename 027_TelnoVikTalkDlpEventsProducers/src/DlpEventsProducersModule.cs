/*
 * Registers the DLP event producer, its room cache, the DLP user service and the system clock as
 * singletons. It declares dependence on the user domains, conference history, rooms and DLP common
 * modules.
 */
using System;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.ConferencesHistory;
using TelnoVik.Talk.Dlp.Common;
using TelnoVik.Talk.Dlp.EventsProducers.Cache;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Rooms;

namespace TelnoVik.Talk.Dlp.EventsProducers;

[DependsOn(
    typeof(UserDomainsModule),
    typeof(ConferenceHistoryModule),
    typeof(RoomsModule),
    typeof(DlpCommonModule)
)]
public class DlpEventsProducersModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // As a singleton, one RoomsCache instance serves every producer call.
        dependencies.AddSingleton<IRoomsCache, RoomsCache>();
        dependencies.AddSingleton<IDlpEventsProducer, DlpEventsProducer>();
        dependencies.AddSingleton<IDlpUsersService, DlpUsersService>();
        // Registers the system TimeProvider instance itself for anything that resolves
        // TimeProvider.
        dependencies.AddSingleton(TimeProvider.System);
    }
}

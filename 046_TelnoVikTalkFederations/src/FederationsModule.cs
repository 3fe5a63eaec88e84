/*
 * Wires the federations feature into the module system: it registers the Federation and attendee
 * entities with their MongoDB maps and binds the repositories, status updaters and services as
 * singletons. Callers of IFederationsProvider get the cached provider, which wraps
 * IFederationsService, so one cache-backed instance is shared for the lifetime of the container.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.Maps;
using TelnoVik.Talk.Federations.StatusConverters;
using TelnoVik.Talk.Federations.StatusConverters.Updaters;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.Federations;

[DependsOn(typeof(MongoDbModule))]
public class FederationsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.ConfigureMongoDbContext(builder =>
                     {
                         builder.TryAddEntity<Federation, FederationMap>(dependencies);
                         builder.TryAddEntity<FederationsCalendarEventAttendee, FederationCalendarEventAttendeeMap>(dependencies);
                     });
        // All five updaters share one service type. Resolving an IEnumerable of that type yields
        // all of them in this order, while resolving a single instance yields the last one
        // registered.
        dependencies.AddSingleton<ISpecificFederationStatusUpdater, ActiveStatusUpdater>();
        dependencies.AddSingleton<ISpecificFederationStatusUpdater, AwaitingConfirmationStatusUpdater>();
        dependencies.AddSingleton<ISpecificFederationStatusUpdater, RejectedStatusUpdater>();
        dependencies.AddSingleton<ISpecificFederationStatusUpdater, WithdrawnStatusUpdater>();
        dependencies.AddSingleton<ISpecificFederationStatusUpdater, TerminatedStatusUpdater>();
        dependencies.AddSingleton<IExtendedRepository<Federation>, ExtendedRepository<Federation>>();
        dependencies.AddSingleton<IExtendedRepository<FederationsCalendarEventAttendee>, ExtendedRepository<FederationsCalendarEventAttendee>>();
        dependencies.AddSingleton<IFederationStatusUpdater, FederationStatusUpdater>();
        dependencies.AddSingleton<IFederationsService, FederationsService>();
        dependencies.AddSingleton<IFederationsProvider, CachedFederationsProvider>();
        dependencies.AddSingleton<IFederationCalendarEventAttendeeService, FederationsCalendarEventAttendeeService>();
    }
}

/*
 * Registers messenger-link storage and the two messenger-room resource services with dependency
 * injection, after the conference history module this module depends on.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Bson;
using TelnoVik.Talk.ConferencesHistory;
using TelnoVik.Talk.ExternalMessengerLinks.Entities;
using TelnoVik.Talk.ExternalMessengerLinks.Entities.Configuration;
using TelnoVik.Talk.ExternalMessengerLinks.Services;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.ExternalMessengerLinks;

[DependsOn(typeof(ConferenceHistoryModule))]
public class ExternalMessengerLinksModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<ExternalMessengerLink, ExternalMessengerLinkMap>();
        // Both this and the extended-repository registration below resolve to
        // ExternalMessengerLinkRepository, each as a separate singleton registration.
        dependencies.AddSingleton<IExternalMessengerLinkRepository, ExternalMessengerLinkRepository>();
        // Exposes messenger rooms through the active-resource and resource abstractions.
        dependencies.AddSingleton<IActiveResourceService, ActiveMessengerRoomsService>();
        dependencies.AddSingleton<IExtendedRepository<ExternalMessengerLink>, ExternalMessengerLinkRepository>();
        dependencies.AddSingleton<IResourceService, MessengerRoomResourceService>();
    }
}

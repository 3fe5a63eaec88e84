/*
 * Registers the kiosk feature's services and repositories in the dependency container and sets up
 * MongoDB mappings for its stored entities. The attribute on the class declares four other modules
 * that this one depends on. Every service and repository here is registered as a singleton, so one
 * instance is shared for the application's lifetime. Entity classes are mapped in two ways: some
 * with standalone map registrations, the rest through the MongoDB context builder callback.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;
using Backyard.Modules;

using JetBrains.Annotations;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using TelnoVik.Talk.Kiosk.Configuration;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Gadget;
using TelnoVik.Talk.Kiosk.Services;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Normativ.Api.Client;
using TelnoVik.Talk.Permissions;
using TelnoVik.Talk.Platform.UserDomains;

namespace TelnoVik.Talk.Kiosk;

[PublicAPI]
[DependsOn(
    typeof(UserDomainsModule),
    typeof(PermissionsModule),
    typeof(KioskGadgetModule),
    typeof(NormativApiClientModule))]
public class KioskModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<KioskTempKey, KioskTempKeyMap>();
        dependencies.AddSingleton<IKioskDeviceLogFileService, KioskDeviceLogFileService>();
        // The map for the log file entity is chained onto its repository registration, so both are
        // set up in one statement.
        dependencies.AddSingleton<IKioskDeviceLogFileRepository, KioskDeviceLogFileRepository>().TryRegisterMongoMap<KioskDeviceLogFile, KioskDeviceLogFileMap>();
        dependencies.AddSingleton<IKioskRecurrenceEventCancellationRepository, KioskRecurrenceEventCancellationRepository>();
        // KioskTempKey has no dedicated repository interface; consumers resolve the generic
        // IRepository of KioskTempKey, backed by HeavyLoadExtendedRepository. Its map is
        // registered standalone above rather than through the context builder below.
        dependencies.AddSingleton<IRepository<KioskTempKey>, HeavyLoadExtendedRepository<KioskTempKey>>();
        dependencies.AddSingleton<IKioskNewsItemsService, KioskNewsItemsService>();
        dependencies.AddSingleton<IKioskNewsItemsRepository, KioskNewsItemsRepository>();
        dependencies.AddSingleton<IKioskGroupService, KioskGroupService>();
        dependencies.AddSingleton<IKioskGroupRepository, KioskGroupRepository>();
        dependencies.AddSingleton<IKioskScreensaverService, KioskScreensaverService>();
        dependencies.AddSingleton<IKioskWallpaperService, KioskWallpaperService>();
        dependencies.AddSingleton<IKioskScreensaverRepository, KioskScreensaverRepository>();
        dependencies.AddSingleton<IKioskWallpaperRepository, KioskWallpaperRepository>();
        dependencies.AddSingleton<IKioskRepository, KioskRepository>();
        dependencies.AddSingleton<IKioskDaemonService, KioskDaemonService>();
        // These entities go through the context builder callback instead of standalone map
        // registrations, and each call is given the service collection as well.
        dependencies.ConfigureMongoDbContext(
            builder =>
            {
                builder.TryAddEntity<KioskDaemon, KioskDaemonMap>(dependencies);
                builder.TryAddEntity<Models.Wallpaper.KioskWallpaper, KioskWallpaperMap>(dependencies);
                builder.TryAddEntity<Models.Screensaver.KioskScreensaver, KioskScreensaverMap>(dependencies);
                builder.TryAddEntity<KioskGroup, KioskGroupMap>(dependencies);
                builder.TryAddEntity<KioskNewsItem, KioskNewsItemMap>(dependencies);
                builder.TryAddEntity<KioskRecurrenceEventCancellation, KioskRecurrenceEventCancellationMap>(dependencies);
            });
    }
}

/*
 * Wires up the whiteboards feature in the dependency container. It registers Mongo maps for the
 * six whiteboard entity types and singleton services, repositories, access and limit checkers
 * under their interfaces. It also adds two whiteboard JSON converters to the shared serializer
 * options, but only when a converter of the same type is not already there.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Pagination;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Resources.Access.Services;
using TelnoVik.Talk.Resources.Services;
using TelnoVik.Talk.UserRoles.WebService.Client;
using TelnoVik.Talk.Users.FeatureLimits;
using TelnoVik.Talk.Users.FeatureLimits.Services;
using TelnoVik.Talk.Whiteboards.Converters;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Maps;
using TelnoVik.Talk.Whiteboards.Repositories;
using TelnoVik.Talk.Whiteboards.Services;
using TelnoVik.Talk.Whiteboards.Services.Limiting;

namespace TelnoVik.Talk.Whiteboards
{
    /// <summary>
    /// The listed modules supply the Mongo, user-role client, pagination and feature-limit services
    /// that the registrations below rely on.
    /// </summary>
    [DependsOn(typeof(MongoDbModule), typeof(UserRolesWebServiceClientModule), typeof(PaginationModule), typeof(UserFeatureLimitsModule))]
    public class WhiteboardsModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            dependencies.TryRegisterMongoMap<Whiteboard, WhiteboardMap>();
            dependencies.TryRegisterMongoMap<WhiteboardLink, WhiteboardLinkMap>();
            dependencies.TryRegisterMongoMap<RecentWhiteboard, RecentWhiteboardMap>();
            dependencies.TryRegisterMongoMap<WhiteboardImportInfo, WhiteboardImportInfoMap>();
            dependencies.TryRegisterMongoMap<WhiteboardElement, WhiteboardElementMap>();
            dependencies.TryRegisterMongoMap<WhiteboardGenerateTask, WhiteboardGenerateTaskMap>();

            // The concrete type is registered here and on the next line as two separate
            // descriptors, so the container builds two distinct WhiteboardsService singletons, one
            // for each interface, and they share no instance state.
            dependencies.AddSingleton<IWhiteboardsService, WhiteboardsService>();
            // IResourceService, IActiveResourceService, IResourceAccessService,
            // IResourceAccessRequestService and IUserFeatureLimitsService are added with
            // AddSingleton rather than a Try form, so other modules can register more
            // implementations of them. Resolving IEnumerable of the interface returns all of them,
            // while resolving a single instance returns the last one registered.
            dependencies.AddSingleton<IResourceService, WhiteboardsService>();
            dependencies.AddSingleton<IWhiteboardsSearchService, WhiteboardsSearchService>();
            dependencies.AddSingleton<IWhiteboardLinksService, WhiteboardLinksService>();
            dependencies.AddSingleton<IWhiteboardEmailNotificationService, WhiteboardEmailNotificationService>();
            dependencies.AddSingleton<IWhiteboardGenerateTaskService, WhiteboardGenerateTaskService>();
            dependencies.AddSingleton<IWhiteboardRepository, WhiteboardRepository>();
            dependencies.AddSingleton<IExtendedRepository<WhiteboardLink>, ExtendedRepository<WhiteboardLink>>();
            dependencies.AddSingleton<IExtendedRepository<RecentWhiteboard>, ExtendedRepository<RecentWhiteboard>>();
            dependencies.AddSingleton<IExtendedRepository<WhiteboardGenerateTask>, ExtendedRepository<WhiteboardGenerateTask>>();

            dependencies.AddSingleton<IWhiteboardElementsRepository, WhiteboardElementsRepository>();
            dependencies.AddSingleton<IActiveResourceService, ActiveWhiteboardsService>();
            dependencies.AddSingleton<IWhiteboardElementService, WhiteboardElementsService>();
            // The generator keeps its counters in the injected cache rather than in its own
            // fields, so one shared instance serves every board.
            dependencies.AddSingleton<IWhiteboardZIndexGenerator, WhiteboardZIndexGenerator>();

            dependencies.AddSingleton<IResourceAccessService, WhiteboardsResourceAccessService>();
            dependencies.AddSingleton<IResourceAccessRequestService, WhiteboardsResourceAccessRequestService>();
            dependencies.AddSingleton<IRecentWhiteboardsService, RecentWhiteboardsService>();

            dependencies.AddSingleton<IWhiteboardLimitChecker, WhiteboardLimitChecker>();
            dependencies.AddSingleton<IWhiteboardBlocker, WhiteboardBlocker>();
            dependencies.AddSingleton<IWhiteboardLicenseRevoker, WhiteboardLicenseRevoker>();
            dependencies.AddSingleton<IUserFeatureLimitsService, WhiteboardFeatureLimitService>();

            // JsonExtensions.Options is reached through the type, so it is shared across the
            // process rather than owned by this container. The type check stops repeated
            // ConfigureDependencies calls, for example from several hosts or tests, from adding
            // the same converter more than once.
            if (!TelnoVik.Talk.Common.Extensions.JsonExtensions.Options.Converters.OfType<WhiteboardUpdateGroupConverter>().Any()) {
                TelnoVik.Talk.Common.Extensions.JsonExtensions.Options.Converters.Add(new WhiteboardUpdateGroupConverter());
            }

            // The same guard applies to the property-value converter. It is checked separately so
            // that either converter is added even when the other is already present.
            if (!TelnoVik.Talk.Common.Extensions.JsonExtensions.Options.Converters.OfType<WhiteboardPropertyValueConverter>().Any()) {
                TelnoVik.Talk.Common.Extensions.JsonExtensions.Options.Converters.Add(new WhiteboardPropertyValueConverter());
            }
        }
    }
}

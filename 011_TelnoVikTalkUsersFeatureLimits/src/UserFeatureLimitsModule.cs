/*
 * Registers the module's pieces with dependency injection: class maps for the record and for its
 * polymorphic definitions, one shared repository, the service provider and the whiteboard report
 * generator. All are singletons, so one repository instance is shared by every service.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using Talk.Platform.Common;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Reports;
using TelnoVik.Talk.Users.FeatureLimits.Configuration;
using TelnoVik.Talk.Users.FeatureLimits.Entities;
using TelnoVik.Talk.Users.FeatureLimits.Reports;
using TelnoVik.Talk.Users.FeatureLimits.Services;

namespace TelnoVik.Talk.Users.FeatureLimits;

[DependsOn(typeof(MongoDbModule), typeof(CommonModule))]
public class UserFeatureLimitsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<UserFeatureLimit, UserFeatureLimitsMap>();
        // Without this map the discriminator would not be required and the whiteboard subclass
        // would not be registered.
        dependencies.TryRegisterMongoMap<UserFeatureLimitDefinition, UserFeatureLimitDefinitionMap>();

        // The provider is handed every IUserFeatureLimitsService the container holds.
        dependencies
            .AddSingleton<IExtendedRepository<UserFeatureLimit>, CoreExtendedRepository<UserFeatureLimit>>()
            .AddSingleton<IUserFeatureLimitsServiceProvider, UserFeatureLimitsServiceProvider>()
            .AddSingleton<ExcelReportGenerator<WhiteboardLicenseReport>, WhiteboardLicenseReportGenerator>();
    }
}

/*
 * Wires the storage and services for API keys and personal access tokens into the container, and
 * declares a dependency on UserDomainsModule.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.UserDomains.Storage;

namespace TelnoVik.Talk.Platform.UserDomains.Applications;

[DependsOn(typeof(UserDomainsModule))]
public class DomainApplicationsModule : Module
{
    /// <summary>
    /// Class maps are registered only when absent, so a map registered elsewhere wins. Each
    /// repository is a singleton ExtendedRepository that builds its own context from the
    /// MongoContext configuration, and the services are singletons on top of them.
    /// </summary>
    public override void ConfigureDependencies(IServiceCollection dependencies) =>
        dependencies.TryRegisterMongoMap<DomainApplication, DomainApplicationMap>()
                    .TryRegisterMongoMap<PersonalAccessToken, PersonalAccessTokenMap>()
                    .AddSingleton<IExtendedRepository<DomainApplication>, ExtendedRepository<DomainApplication>>()
                    .AddSingleton<IExtendedRepository<PersonalAccessToken>, ExtendedRepository<PersonalAccessToken>>()
                    .AddSingleton<IDomainApplicationService, DomainApplicationService>()
                    .AddSingleton<IPersonalAccessTokenService, PersonalAccessTokenService>();
}

/*
 * Adds the domain services to dependency injection and declares a dependency on MongoDbModule. It
 * registers the UserDomain map, a singleton repository, and singleton DomainsCache and
 * UserDomainsService. As a result, one cache instance is shared by everything that resolves
 * IDomainsCache.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Platform.UserDomains.Storage;

namespace TelnoVik.Talk.Platform.UserDomains;

[DependsOn(typeof(MongoDbModule))]
public class UserDomainsModule : Module
{
    public override void ConfigureDependencies(IServiceCollection dependencies) =>
        dependencies.TryRegisterMongoMap<UserDomain, UserDomainMap>()
                    .AddSingleton<IExtendedRepository<UserDomain>, ExtendedRepository<UserDomain>>()
                    .AddSingleton<IDomainsCache, DomainsCache>()
                    .AddSingleton<IUserDomainsService, UserDomainsService>();
}

/*
 * Registers the User map, a singleton users repository, and a singleton UsersCache and
 * UsersService, after declaring a dependency on MongoDbModule. Every IUsersService therefore
 * invalidates the same cache that readers use.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Storage;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;

namespace TelnoVik.Talk.Platform.Users;

[DependsOn(typeof(MongoDbModule))]
public class UsersModule : Module
{
    public override void ConfigureDependencies(IServiceCollection dependencies) =>
        dependencies.TryRegisterMongoMap<User, UserMap>()
                    .AddSingleton<IExtendedRepository<User>, ExtendedRepository<User>>()
                    .AddSingleton<IUsersCache, UsersCache>()
                    .AddSingleton<IUsersService, UsersService>();
}

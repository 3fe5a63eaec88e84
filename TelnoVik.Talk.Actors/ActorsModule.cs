/*
 * Registers the actor resolution service as one shared instance. DependsOn makes ModuleManager
 * configure users, user domains and domain applications first, whose services ActorsService takes.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Actors.Services;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Applications;
using TelnoVik.Talk.Platform.Users;

namespace TelnoVik.Talk.Actors;

[DependsOn(typeof(UsersModule), typeof(UserDomainsModule), typeof(DomainApplicationsModule))]
public class ActorsModule : Module
{
    public override void ConfigureDependencies(IServiceCollection dependencies) =>
        dependencies.AddSingleton<IActorsService, ActorsService>();
}

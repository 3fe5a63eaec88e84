/*
 * Registers the kiosk authentication service as one shared singleton instance, in a module
 * declared to depend on the MongoDB, users, kiosk and kiosk gadget modules.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Kiosk.Gadget;
using TelnoVik.Talk.Kiosk;
using TelnoVik.Talk.Platform.Users;

namespace TelnoVik.Talk.Auth
{
    [DependsOn(typeof(MongoDbModule),
               typeof(UsersModule),
               typeof(KioskModule),
               typeof(KioskGadgetModule))]
    public class AuthModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            // A singleton serves every resolution.
            dependencies.AddSingleton<IAuthenticationService, AuthenticationService>();
        }
    }
}

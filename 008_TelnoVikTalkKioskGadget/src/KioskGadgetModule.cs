/*
 * Registers the kiosk gadget feature with the dependency container: it maps the KioskGadget entity
 * into the MongoDB context and binds the service and repository interfaces to their
 * implementations.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Platform.Users;
using TelnoVik.Talk.Kiosk.Gadget.Configuration;
using TelnoVik.Talk.Kiosk.Gadget.Domain;
using TelnoVik.Talk.Metrics;

namespace TelnoVik.Talk.Kiosk.Gadget;

[DependsOn(typeof(UsersModule), typeof(MetricsModule))]
public class KioskGadgetModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.ConfigureMongoDbContext(builder =>
        {
            builder.TryAddEntity<KioskGadget, KioskGadgetMap>(dependencies);
        });
        // Both are singletons, so one instance of each is shared for the container's whole
        // lifetime.
        dependencies.AddSingleton<IKioskGadgetService, KioskGadgetService>();
        dependencies.AddSingleton<IKioskGadgetRepository, KioskGadgetRepository>();
    }
}

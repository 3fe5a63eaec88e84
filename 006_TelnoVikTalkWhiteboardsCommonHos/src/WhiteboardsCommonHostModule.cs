/*
 * Registers the WhiteboardHost Mongo class map and a repository for WhiteboardHost with dependency
 * injection.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Whiteboards.Common.Host.Entities;
using TelnoVik.Talk.Whiteboards.Common.Host.Maps;

namespace TelnoVik.Talk.Whiteboards.Common.Host;

public class WhiteboardsCommonHostModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<WhiteboardHost, WhiteboardHostMap>();
        // Registered as a singleton, so one repository instance is shared for the container's
        // lifetime.
        dependencies.AddSingleton<IExtendedRepository<WhiteboardHost>, ExtendedRepository<WhiteboardHost>>();
    }
}

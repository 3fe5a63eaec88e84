/*
 * Registers the broadcasting host pool with the dependency container: a Mongo class map for host
 * records, then the pool service and its versioned repository as singletons, so all consumers
 * share one service instance and one repository.
 */
using Backyard.Modules;

using JetBrains.Annotations;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Broadcasting.HostPool.Domain;
using TelnoVik.Talk.Broadcasting.HostPool.Domain.Maps;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.Broadcasting.HostPool
{
    [UsedImplicitly]
    public class BroadcastingHostPoolModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            dependencies.TryRegisterMongoMap<BroadcastingHostInfo, BroadcastingHostInfoMap>();

            dependencies.AddSingleton<IBroadcastingHostPoolService, BroadcastingHostPoolService>();
            dependencies.AddSingleton<IVersionRepository<BroadcastingHostInfo>, VersionRepository<BroadcastingHostInfo>>();
        }
    }
}

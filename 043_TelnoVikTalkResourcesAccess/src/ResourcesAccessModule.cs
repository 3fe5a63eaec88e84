/*
 * Registers the Mongo mapping and a singleton repository for access requests, plus the resource
 * service provider. The abstract access-request service is not registered here.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Resources.Access.Configuration;
using TelnoVik.Talk.Resources.Access.Services;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.Resources.Access;

public class ResourcesAccessModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<ResourceAccessRequest, ResourceAccessRequestMap>();
        // A single repository instance is shared by every access-request service that depends on
        // it.
        dependencies.AddSingleton<IExtendedRepository<ResourceAccessRequest>, ExtendedRepository<ResourceAccessRequest>>();

        dependencies.AddSingleton<IResourceServiceProvider, ResourceServiceProvider>();
    }
}

/*
 * Registers the open generic PaginationService as a singleton IPaginationService for every entity
 * type, declaring a dependency on CommonModule.
 */
using Backyard.Modules;
using Talk.Platform.Common;

using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.Common.Pagination;

[DependsOn(typeof(CommonModule))]
public class PaginationModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton(typeof(IPaginationService<>), typeof(PaginationService<>));
    }
}

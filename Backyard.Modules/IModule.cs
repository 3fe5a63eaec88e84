/*
 * A startup unit that adds its own services to the dependency container.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Modules;

public interface IModule
{
    void ConfigureDependencies(IServiceCollection dependencies);
}

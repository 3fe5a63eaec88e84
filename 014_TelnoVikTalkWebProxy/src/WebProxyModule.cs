/*
 * Plugs the web proxy feature into the module system: WebProxyService is registered as one shared
 * instance for IWebProxyService, and the bypass-host entity is added to the MongoDB context
 * together with its collection map.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.WebProxy.Entities;
using TelnoVik.Talk.WebProxy.Maps;
using TelnoVik.Talk.WebProxy.Services;

namespace TelnoVik.Talk.WebProxy
{
    public class WebProxyModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            dependencies.AddSingleton<IWebProxyService, WebProxyService>();
            dependencies.ConfigureMongoDbContext(builder => builder.TryAddEntity<WebProxyBypassHost, WebProxyBypassHostMap>(dependencies));
        }
    }
}

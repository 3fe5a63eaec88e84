/*
 * Plugs the Normativ.API client into the module system by registering ITalkNormativApiClient as a
 * singleton.
 */
using Backyard.Modules;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Normativ.PublicApi.Client.Core;
using Normativ.PublicApi.ExternalClient;

using Talk.Platform.Common.Configuration;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Normativ.Api.Client.Client;
using TelnoVik.Talk.Normativ.Api.Client.Configuration;
using TelnoVik.Talk.Normativ.Api.Client.Extensions;


namespace TelnoVik.Talk.Normativ.Api.Client
{
    public class NormativApiClientModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            // RegisterOptOnPremSingleton receives TalkNormativApiClient and
            // NoopTalkNormativApiClient as the two candidate implementations, and the noop one
            // answers every request with null.
            dependencies.AddSingleton(sp => sp.RegisterOptOnPremSingleton<ITalkNormativApiClient, TalkNormativApiClient, NoopTalkNormativApiClient>());
        }
    }
}

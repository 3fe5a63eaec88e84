/*
 * Registers the API sender and its factory as singletons, so one instance of each serves the whole
 * container. It also registers a named HttpClient whose handler accepts any server certificate; it
 * is requested through the same HttpClientTypes constant, so the two names must match.
 */
using System.Net.Http;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;

namespace Talk.Platform.Client.Common;

public class TalkClientCommonModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<ITalkApiSender, TalkApiSender>();
        dependencies.AddSingleton<IApiSenderFactory, ApiSenderFactory>();

        dependencies.AddHttpClient(HttpClientTypes.NoValidateServerCertificate)
            .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback =
                    HttpClientHandler.DangerousAcceptAnyServerCertificateValidator
            });
    }
}

/*
 * Gathers the API keys of internal services from scattered configuration paths into one
 * TalkInternalServiceConfiguration. The result is registered as a singleton that can be injected
 * directly. Some keys sit at the top level, others under the TalkClient or
 * BroadcastingService:Client sections.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using TelnoVik.Talk.Web.Context.Configuration;

namespace TelnoVik.Talk.Web.Context.Extensions;

public static class TalkInternalServiceConfigurationExtensions
{
    public static IServiceCollection AddTalkInternalServiceSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<TalkInternalServiceConfiguration>()
                    .Configure(opts =>
                    {
                        // Colon-separated keys address nested sections. A missing key leaves its
                        // property null instead of failing.
                        opts.TalkApiKey = configuration.GetValue<string>("TalkClient:TalkInternalApiKey");
                        opts.SipMediaServerApiKey = configuration.GetValue<string>("SipMediaServerApiKey");
                        opts.BroadcastingApiKey = configuration.GetValue<string>("BroadcastingService:Client:ApiKey");
                        opts.StreamApiKey = configuration.GetValue<string>("StreamApiKey");
                        opts.MessengerApiKey = configuration.GetValue<string>("MessengerApiKey");
                        // Reading through GetSection gives the same value as the key
                        // "DeepFakeDetector:ApiKey".
                        opts.DeepFakeDetectorApiKey = configuration.GetSection("DeepFakeDetector").GetValue<string>("ApiKey");
                        opts.ArbiterApiKey = configuration.GetValue<string>("ArbiterApiKey");
                        opts.MediaRecorderApiKey = configuration.GetValue<string>("TalkClient:MediaRecorderApiKey");
                        opts.KonturSaraApiKey = configuration.GetValue<string>("KonturSaraApiKey");
                        opts.InternationalBackApiKey = configuration.GetValue<string>("InternationalBackApiKey");
                    });
        // IOptions.Value is cached, so every key is taken once when the options are first built.
        dependencies.AddSingleton(sp => sp.GetRequiredService<IOptions<TalkInternalServiceConfiguration>>().Value);
        return dependencies;
    }
}

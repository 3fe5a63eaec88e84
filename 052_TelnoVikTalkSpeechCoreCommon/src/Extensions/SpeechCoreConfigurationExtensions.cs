/*
 * Registers the speech core settings by binding the "SpeechCoreSettings" section and then filling
 * Drive2Url from the "Drive2" key.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using TelnoVik.Talk.SpeechCore.Common.Configuration;

namespace TelnoVik.Talk.SpeechCore.Common.Extensions;

public static class SpeechCoreConfigurationExtensions
{
    public static IServiceCollection AddSpeechCoreSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        var section = configuration.GetSection("SpeechCoreSettings");

        dependencies.AddOptions<SpeechCoreConfiguration>()
                    .Bind(section)
                    .Configure(opts =>
                               {
                                   // Runs after Bind, so this value replaces any bound Drive2Url
                                   // and leaves it null when the key is absent.
                                   opts.Drive2Url = section.GetValue<string>("Drive2");
                               });

        // Lets services take SpeechCoreConfiguration directly; the options value is built once, on
        // first resolution.
        dependencies.AddSingleton(sp => sp.GetRequiredService<IOptions<SpeechCoreConfiguration>>().Value);

        return dependencies;
    }
}

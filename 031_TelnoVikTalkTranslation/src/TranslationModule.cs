/*
 * Module hook that registers TranslationService as the singleton implementation of
 * ITranslationService.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.Translation;

public class TranslationModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<ITranslationService, TranslationService>();
    }
}

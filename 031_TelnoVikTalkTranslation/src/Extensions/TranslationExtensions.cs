/*
 * Merges a translation data type's entries into the static store that every TranslationService
 * instance reads from.
 */
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.Translation.Extensions;

public static class TranslationExtensions
{
    public static void AddTranslationData<TTranslationData>(
        this IServiceCollection sp)
        where TTranslationData : TranslationDataBase, new()
    {
        TranslationService.AddTranslations<TTranslationData>();
    }
}

/*
 * Translation sources subclass the base and supply a key-to-text map for each language, which
 * TranslationService merges into its store.
 */
namespace TelnoVik.Talk.Translation;

public abstract class TranslationDataBase
{
    public abstract List<LangTranslationData> LangTranslations { get; }
}

public class LangTranslationData
{
    public required TranslationLang Lang { get; init; }

    public required Dictionary<string, string> Translations { get; init; }
}

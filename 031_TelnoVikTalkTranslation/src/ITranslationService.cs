/*
 * Contract for looking up text by key and language, optionally filling in format arguments.
 */
namespace TelnoVik.Talk.Translation;

public interface ITranslationService
{
    public string GetLocalizedString(string key, TranslationLang lang);

    public string GetFormattedLocalizedString(string key, TranslationLang lang, params object?[] args);
}

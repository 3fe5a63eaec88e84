/*
 * Serves localized strings from a process-wide store keyed first by language and then by key,
 * which AddTranslations fills. A lookup tries the requested language, then Russian, and otherwise
 * returns the key itself. Formatting passes the lookup result to string.Format with a per-instance
 * cached culture.
 */
using System.Collections.Concurrent;
using System.Globalization;

namespace TelnoVik.Talk.Translation;

public class TranslationService : ITranslationService
{
    /// <summary>
    /// Later calls overwrite earlier values for the same language and key, so the data type
    /// registered last wins.
    /// </summary>
    public static void AddTranslations<TTranslationData>()
        where TTranslationData : TranslationDataBase, new()
    {
        var translationDataBase = new TTranslationData();
        foreach (var lang in translationDataBase.LangTranslations)
        {
            var dict = LangTranslations.GetOrAdd(lang.Lang, _ => new ConcurrentDictionary<string, string>());
            foreach (var (key, value) in lang.Translations)
                dict.AddOrUpdate(key, value, (_, _) => value);
        }
    }

    public string GetFormattedLocalizedString(string key, TranslationLang lang, params object?[] args)
    {
        var str = GetLocalizedString(key, lang);
        return string.Format(GetCulture(lang), str, args);
    }

    public string GetLocalizedString(string key, TranslationLang lang)
    {
        if (LangTranslations.TryGetValue(lang, out var langTranslation) && langTranslation.TryGetValue(key, out var translation))
            return translation;

        // Example: a key missing from En but present in Ru returns the Ru text. This is skipped
        // when Ru was requested, because Ru was already checked.
        if (lang != FallbackLang && LangTranslations.TryGetValue(FallbackLang, out var defaultTranslation) && defaultTranslation.TryGetValue(key, out var defaultValue))
            return defaultValue;

        return key;
    }

    private static readonly ConcurrentDictionary<TranslationLang, ConcurrentDictionary<string, string>> LangTranslations = new();

    private static readonly TranslationLang FallbackLang = TranslationLang.Ru;

    private readonly ConcurrentDictionary<TranslationLang, CultureInfo> _cultureCache = new();

    private CultureInfo GetCulture(TranslationLang lang)
    {
        if (_cultureCache.TryGetValue(lang, out var culture))
            return culture;

        try
        {
            // The enum member name is used as the culture name, so En becomes "En".
            culture = CultureInfo.GetCultureInfo(lang.ToString());
        }
        catch (CultureNotFoundException)
        {
            culture = CultureInfo.InvariantCulture;
        }

        // Concurrent callers may build the same culture twice, and the later one just replaces the
        // cached entry.
        _cultureCache.AddOrUpdate(lang, culture, (_, _) => culture);
        return culture;
    }
}

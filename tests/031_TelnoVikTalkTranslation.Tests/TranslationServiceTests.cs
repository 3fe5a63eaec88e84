/*
 * Registers TranslationModule with a small test data set and checks English lookups. A key missing
 * in English falls back to the Russian text, and a key missing in both returns the key itself.
 */
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Translation.Extensions;

namespace TelnoVik.Talk.Translation.Tests;

public class TestTranslations : TranslationDataBase
{
    /// <summary>
    /// Only Russian has test.farewell, which makes it the fallback case; its {0} placeholder is
    /// filled by GetFormattedLocalizedString.
    /// </summary>
    public override List<LangTranslationData> LangTranslations =>
    [
        new() { Lang = TranslationLang.Ru, Translations = new() { ["test.greeting"] = "Здравствуйте", ["test.farewell"] = "До свидания, {0}" } },
        new() { Lang = TranslationLang.En, Translations = new() { ["test.greeting"] = "Hello" } },
    ];
}

public class TranslationServiceTests
{
    private static readonly ITranslationService Translations = Build();

    private static ITranslationService Build()
    {
        var services = new ServiceCollection();
        new TranslationModule().ConfigureDependencies(services);
        services.AddTranslationData<TestTranslations>();
        return services.BuildServiceProvider().GetRequiredService<ITranslationService>();
    }

    [Theory]
    [InlineData("test.greeting", "Hello")]
    [InlineData("test.farewell", "До свидания, {0}")]
    [InlineData("test.unknown", "test.unknown")]
    public void English_falls_back_to_Russian_then_to_the_key(string key, string expected)
    {
        Assert.Equal(expected, Translations.GetLocalizedString(key, TranslationLang.En));
    }

    [Fact]
    public void Formatted_string_fills_the_fallback_template()
    {
        // The Russian fallback template is formatted, with the argument in place of {0}.
        Assert.Equal("До свидания, Анна", Translations.GetFormattedLocalizedString("test.farewell", TranslationLang.En, "Анна"));
    }
}

/*
 * Languages that can be served; each member's name is also used as a culture name when formatting.
 */
namespace TelnoVik.Talk.Translation;

public enum TranslationLang
{
    Ru,
    En
}

using System.Text.RegularExpressions;

namespace Backyard.Extensions;

/// <summary>
/// A HTML Helper.
/// </summary>
public static partial class HtmlHelper
{
    /// <summary>
    /// Matches an opening or closing HTML tag.
    /// </summary>
    [GeneratedRegex("<[/a-zA-Z][^>]*>")]
    private static partial Regex HtmlTag { get; }

    /// <summary>
    /// Matches the href attribute of an HTML anchor and captures its value.
    /// </summary>
    [GeneratedRegex("<a(?:\\s[^>]*)?\\shref=\"([^\"]+)")]
    private static partial Regex HtmlLink { get; }

    /// <summary>
    /// Strip HTML.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns>A string.</returns>
    public static string StripHtml(string input) => HtmlTag.Replace(input, string.Empty);

    /// <summary>
    /// Tries To Extract HTML Link.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="range">The range.</param>
    /// <returns>The result.</returns>
    public static bool TryExtractHtmlLink(string input, out Range range)
    {
        var match = HtmlLink.Match(input);

        if (!match.Success || match.Groups[1].ValueSpan.IsWhiteSpace())
        {
            range = default;
            return false;
        }

        var group = match.Groups[1];
        range = group.Index..(group.Index + group.Length);
        return true;
    }
}

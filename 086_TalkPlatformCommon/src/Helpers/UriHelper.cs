/*
 * Finds URLs in free text and returns each one with its parsed Uri. ExtractUrls matches http or
 * https links. ExtractUrlsForDomains matches one of the given domains followed by a path, with or
 * without a scheme, and parses the match as https. Trailing punctuation is trimmed first, and
 * matches that fail to parse are skipped.
 */
using System.Text.RegularExpressions;

namespace Talk.Platform.Common.Helpers;

public static class UriHelper
{
    private static readonly Regex UrlRegex = new("http(s)?://[^<>\"'\\s]+", RegexOptions.Compiled);
    private const string PathSuffix = @"/[^<>""'\s]+";

    public static IEnumerable<(string Raw, Uri Uri)> ExtractUrlsForDomains(string text, IEnumerable<string> domainAddresses)
    {
        // Escaping makes dots literal: "example.com" yields the pattern (example\.com)/ followed
        // by path characters.
        var domainsRequest = string.Join('|', domainAddresses.Select(Regex.Escape));
        domainsRequest = $@"({domainsRequest}){PathSuffix}";
        var domainRegex = new Regex(domainsRequest);
        var matches = domainRegex.Matches(text);
        foreach (var rawUrl in matches.Select(x => UrlSanitize(x.Value)))
        {
            // The match starts at the domain, so Raw lacks a scheme even if the text had one.
            if (Uri.TryCreate(Uri.UriSchemeHttps + "://" + rawUrl, UriKind.Absolute, out var uri))
            {
                yield return (rawUrl, uri);
            }
        }
    }

    public static IEnumerable<(string Raw, Uri Uri)> ExtractUrls(string text)
    {
        var matches = UrlRegex.Matches(text);
        foreach (var rawUrl in matches.Select(x => UrlSanitize(x.Value)))
        {
            if (Uri.TryCreate(rawUrl, UriKind.Absolute, out var uri))
            {
                yield return (rawUrl, uri);
            }
        }
    }

    private static string UrlSanitize(string url)
    {
        // For example, "example.com/a)." becomes "example.com/a".
        return url.TrimEnd(['.', ',', ';', ')']);
    }
}

/*
 * Cleans user HTML with HtmlSanitizer, then breaks up URL-like text in the result so it does not
 * read as a plain address. Init fixes the mode, allowed tags, attributes, domains and URL break
 * style, and the constructor wires removal and URL-filter handlers into the sanitizer. In
 * plain-text mode every tag is removed with its text kept and block tags turned into line breaks.
 * In HTML mode allowed tags stay, and links to allowed domains survive. Sanitize runs the
 * sanitizer first, then EscapeUrls, which uses AllowedUrl to leave allowed addresses whole.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using AngleSharp.Css.Values;
using AngleSharp.Dom;
using Ganss.Xss;

namespace Talk.Platform.Common.Data.Sanitize {

    public class TalkHtmlSanitizer {
        private readonly TalkHtmlSanitizeMode _sanitizeMode;
        /// <summary>
        /// Bare host names or schemes, cut from the configured entries at the first colon or slash.
        /// </summary>
        private readonly string[] _allowedDomains;
        private readonly TalkHtmlSanitizeUrlBreakMode _urlsBreakMode;
        private readonly HtmlSanitizer _sanitizer;

        /// <summary>
        /// Tags whose inner content is cleared before removal, so their text is not kept as a
        /// child.
        /// </summary>
        private static readonly HashSet<String> NotAllowedTextContentTags;
        /// <summary>
        /// Tags that get a newline on each side when removed in plain-text mode.
        /// </summary>
        private static readonly HashSet<String> TagsBreakLinesInPlainTextMode;
        private static readonly Regex UrlRegex;

        private static class UrlRegionGroup {
            public const int Slashes = 2;
            public const int DomainName = 3;
            public const int TopLevelDomain = 4;
            public const int Tag = 5;
        }

        static TalkHtmlSanitizer() {
            NotAllowedTextContentTags = new HashSet<string> {
                TagNames.Style, 
                TagNames.Iframe,
                TagNames.NoEmbed,
                TagNames.Xmp,
                TagNames.NoScript,
                TagNames.NoFrames
            };
            
            TagsBreakLinesInPlainTextMode = new HashSet<string> {
                TagNames.P, 
                TagNames.Div,
                TagNames.Br,
            };

            // Groups: 1 scheme, 2 "//", 3 host body, 4 last dot plus up to six letters or digits,
            // 5 a whole tag, so attribute values are never matched.
            // "a.example.com" gives group 3 "a.example" and group 4 ".com".
            UrlRegex = new Regex(@"((?:https?|mailto|ftp):)?(\/\/)?([-\p{L}\d@:%._\-\+~#=]+)(\.[\p{L}\d]{1,6})|(<(?:[^>""]|""[^""]*"")*>)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            
            // Process-wide AngleSharp setting: CSS colors are written as hex.
            CssColorValue.UseHex = true;
        }
        
        /// <summary>
        /// Null lists become empty; with no allowed domains, no link or URL counts as allowed.
        /// </summary>
        public static TalkHtmlSanitizer Init(TalkHtmlSanitizeMode sanitizeMode, string[] allowedDomains = null, string[] allowedHtmlTags = null, string[] allowedAttributes = null, TalkHtmlSanitizeUrlBreakMode urlsBreakMode = TalkHtmlSanitizeUrlBreakMode.None) {
            return new TalkHtmlSanitizer(sanitizeMode, allowedDomains ?? Array.Empty<string>(),allowedHtmlTags ?? Array.Empty<string>(), allowedAttributes ?? Array.Empty<string>(), urlsBreakMode);
        }
        
        private TalkHtmlSanitizer(TalkHtmlSanitizeMode sanitizeMode, string[] allowedDomains, string[] allowedHtmlTags, string[] allowedAttributes, TalkHtmlSanitizeUrlBreakMode urlsBreakMode) {
            // "example.com:8080/x" keeps "example.com", and "mailto:" keeps "mailto", which
            // AllowedUrl then matches as a scheme.
            _allowedDomains = allowedDomains.Select(d => d.Split(':', '/').First()).ToArray();
            _sanitizeMode = sanitizeMode;
            _urlsBreakMode = urlsBreakMode;
            // KeepChildNodes keeps the children of removed tags, so text inside a dropped tag
            // stays.
            _sanitizer = new HtmlSanitizer { KeepChildNodes = true };
            
            // The library defaults are cleared, so only tags and attributes given here are
            // allowed.
            _sanitizer.AllowedTags.Clear();
            _sanitizer.AllowedAttributes.Clear();
            
            // Plain-text mode returns before any tag, attribute or URL filter is added, so every
            // tag is removed.
            if (sanitizeMode == TalkHtmlSanitizeMode.PlainText) {
                _sanitizer.RemovingTag += PlainTextModeRemovingTag;
                return;
            }

            foreach (var tag in allowedHtmlTags) {
                _sanitizer.AllowedTags.Add(tag);   
            }
            
            foreach (var attr in allowedAttributes) {
                _sanitizer.AllowedAttributes.Add(attr);   
            }
 
            // href and class are allowed in HTML mode whatever the caller passed.
            _sanitizer.AllowedAttributes.Add("href");
            _sanitizer.AllowedAttributes.Add("class");
            _sanitizer.DisallowCssPropertyValue.Replace("mso-*", string.Empty);
            _sanitizer.RemovingTag += HtmlModeRemovingTag;
            _sanitizer.FilterUrl += FilterUrls;
        }

        /// <summary>
        /// Runs for each removed tag in plain-text mode: content tags are emptied, and block tags
        /// get line breaks.
        /// </summary>
        private static void PlainTextModeRemovingTag(object s, RemovingTagEventArgs e) {
            var removed = RemoveNotAllowedTextContent(e.Tag);
            if (removed) return;
            
            SetBreakLines(e.Tag);
        }

        private static void SetBreakLines(IElement tag) {
            var isHtmlBreaker = TagsBreakLinesInPlainTextMode.Contains(tag.TagName.ToLower());
            if (!isHtmlBreaker) return;
            
            // Example: "a<p>b</p>c" gives "a", newline, "b", newline, "c" once the tags are
            // stripped.
            if (!SkipBeforeBreakLineBefore(tag)) {
                tag.Insert(AdjacentPosition.BeforeBegin, Environment.NewLine);
            }

            if (!SkipBreakLineAfter(tag)) {
                tag.Insert(AdjacentPosition.AfterEnd, Environment.NewLine);
            }
        }
        
        /// <summary>
        /// Skips the leading newline when the tag starts its parent, or when its first non-blank
        /// child is itself a breaker tag, as in "&lt;div&gt;&lt;p&gt;x&lt;/p&gt;&lt;/div&gt;".
        /// </summary>
        private static bool SkipBeforeBreakLineBefore(IElement tag) {
            if (tag.PreviousSibling == null) return true;

            var skip = false;
            var children = tag.ChildNodes;
            foreach (var child in children) {
                if (child is IText text) {
                    if (string.IsNullOrWhiteSpace(text.Text())) continue;
                    break;
                }

                if (child is IElement childTag) {
                    if (!TagsBreakLinesInPlainTextMode.Contains(childTag.TagName.ToLower())) {
                        break;
                    }

                    skip = true;
                    break;
                }
            }

            return skip;
        }

        /// <summary>
        /// No trailing newline after the last child or a br. None either before a next non-blank
        /// sibling that is itself a breaker tag, which can supply the break.
        /// </summary>
        private static bool SkipBreakLineAfter(IElement tag) {
            if (tag.NextSibling == null) return true;
            if (tag.TagName.Equals(TagNames.Br, StringComparison.CurrentCultureIgnoreCase)) {
                return true;
            }

            var nextTag = tag.NextSibling;
            while (nextTag is IText emptyText && string.IsNullOrWhiteSpace(emptyText.Text())) {
                nextTag = nextTag.NextSibling;
            }
            
            return nextTag is IElement el && TagsBreakLinesInPlainTextMode.Contains(el.TagName.ToLower());
        }
        
        /// <summary>
        /// An a tag with an allowed href is kept by cancelling its removal. Otherwise, if its text
        /// differs from the href, the address is appended as text so it stays visible once the tag
        /// is dropped. AngleSharp reports HTML tag names in upper case, hence "A".
        /// </summary>
        private void HtmlModeRemovingTag(object s, RemovingTagEventArgs e) {
            var el = e.Tag;
            if (RemoveNotAllowedTextContent(el)) return;
            
            var tagHref = el.Attributes["href"]?.Value;
            if (el.TagName != "A" || tagHref == null) return;

            if (AllowedUrl(tagHref)) {
                e.Cancel = true;
                return;
            }

            if (string.IsNullOrEmpty(el.InnerHtml) || el.InnerHtml == tagHref) {
                return;
            }

            var trimEnd = el.InnerHtml.TrimEnd();
            var spaceCount = el.InnerHtml.Length - trimEnd.Length;
            var addBreakLines = new string(' ', spaceCount);
            // The children stay as they are and the href goes in as text, so nothing is parsed again.
            if (spaceCount > 0 && el.LastChild is IText lastText) lastText.Data = lastText.Data[..^spaceCount];
            el.AppendChild(el.Owner.CreateTextNode(" " + tagHref + addBreakLines));
        }

        /// <summary>
        /// Only allowed URLs are forced through; others keep the library's own result.
        /// </summary>
        private void FilterUrls(object s, FilterUrlEventArgs e) {
            if (AllowedUrl(e.OriginalUrl)) {
                e.SanitizedUrl = e.OriginalUrl;
            }
        }

        private bool AllowedUrl(string url) {
            var parsed = new Url(url);
            return _allowedDomains.Contains(url) ||
                _allowedDomains.Contains(parsed.HostName) ||
                _allowedDomains.Contains(url.Split(':').First());
        }
        
        /// <summary>
        /// Null or empty input is returned unchanged; URL escaping runs on the sanitizer's output,
        /// not on the raw text.
        /// </summary>
        public string Sanitize(string text) {
            if (string.IsNullOrEmpty(text)) {
                return text;
            }
            
            return EscapeUrls(_sanitizer.Sanitize(text));
        }

        private string EscapeUrls(string text) {
            if (string.IsNullOrWhiteSpace(text)) return text;
            // Matches come in order without overlap, so copying from startEscapeIndex up to each
            // match rebuilds the text with only URL matches altered.
            var matches = UrlRegex.Matches(text);
            if (matches.Count == 0) return text;
            var startEscapeIndex = 0;
            var escaped = new StringBuilder();
            for (var i = 0; i < matches.Count; i++) {
                var match = matches[i];
                if (startEscapeIndex < match.Index) {
                    escaped.Append(text[startEscapeIndex..match.Index]);
                }

                // Text between matches is copied unchanged, and tags and allowed matches are kept whole.
                if (match.Groups[UrlRegionGroup.Tag].Success || AllowedUrl(match.Value)) {
                    escaped.Append(match.Value);
                    startEscapeIndex = match.Index + match.Length;
                    continue;
                }
                // Group 5 failed here, so the URL groups that matched are escaped one by one in
                // order; an absent scheme or slashes group is skipped.
                for (var j = 1; j < match.Groups.Count; j++) {
                    var cur = match.Groups[j];
                    if (string.IsNullOrEmpty(cur.Value)) continue;
                    escaped.Append(EscapeUrlGroup(cur.Value, j));
                }

                startEscapeIndex = match.Index + match.Length;
            }

            if (text.Length > startEscapeIndex) {
                escaped.Append(text[startEscapeIndex..text.Length]);
            }

            return escaped.ToString();
        }

        private string EscapeUrlGroup(string groupValue, int groupIndex) {
            if (groupIndex == UrlRegionGroup.DomainName && _urlsBreakMode == TalkHtmlSanitizeUrlBreakMode.ReplaceUrlBase) {
                return "[...]";    
            }
            
            var wrapString = _urlsBreakMode switch {
                TalkHtmlSanitizeUrlBreakMode.AddWhiteSpace => " ",
                TalkHtmlSanitizeUrlBreakMode.AddWordJoin => "\u2060",
                _ => ""
            };
            // With AddWhiteSpace, "a.example" becomes "a .example" and "//" becomes "// ", so no
            // unbroken URL is left.
            groupValue = groupIndex switch {
                UrlRegionGroup.Slashes => groupValue + wrapString,
                UrlRegionGroup.DomainName or UrlRegionGroup.TopLevelDomain => groupValue.Replace(".", wrapString + "." ).Replace("@", wrapString + "@"),
                _ => groupValue
            };

            if (_sanitizeMode == TalkHtmlSanitizeMode.PlainText) return groupValue;

            if (groupIndex != UrlRegionGroup.DomainName) {
                return $"<span>{groupValue}</span>";
            }

            // Each host label gets its own span: "a.example" gives
            // "<span>a</span>.<span>example</span>"; the other groups get one span each.
            var domainParts = groupValue.Split('.');
            return string.Join('.', domainParts.Select(gp => $"<span>{gp}</span>"));
        }

        /// <summary>
        /// Empties these tags so KeepChildNodes keeps nothing of their content; returns whether it
        /// did.
        /// </summary>
        private static bool RemoveNotAllowedTextContent(IElement tag) {
            if (NotAllowedTextContentTags.Contains(tag.TagName.ToLower())) {
                tag.InnerHtml = string.Empty;
                return true;
            }

            return false;
        }
    }
}

namespace Talk.Platform.Common.Data.Sanitize;

public enum TalkHtmlSanitizeMode
{
	/// <summary>
	/// Remove any html tags and keep plain text,
	/// decoding encoded chars to unicode
	/// </summary>
	PlainText,
	/// <summary>
	/// Keep safe html instructions, e.g. remove all script and style,
	/// allow links, keep b/i/u/p/ul/li/br elements (and keep emojis as is)
	/// </summary>
	KeepBaseHtml,
}

/// <summary>
/// Values are implicit from zero; None is the default.
/// </summary>
public enum TalkHtmlSanitizeUrlBreakMode
{
	None,
	ReplaceUrlBase,
	AddWhiteSpace,
	AddWordJoin,
}

// Stand-in for Vostok.ClusterClient.Core.Model.RequestUrlBuilder: builds a relative or absolute URL from path segments and query parameters.
using System.Globalization;
using System.Text;

namespace Vostok.Clusterclient.Core.Model;

public class RequestUrlBuilder
{
    private readonly StringBuilder path;
    private readonly StringBuilder query = new();

    public RequestUrlBuilder(string initialUrl = "")
    {
        initialUrl ??= string.Empty;
        var questionMark = initialUrl.IndexOf('?');
        path = new StringBuilder(questionMark < 0 ? initialUrl : initialUrl.Substring(0, questionMark));
        if (questionMark >= 0)
            query.Append(initialUrl.Substring(questionMark + 1));
    }

    /// <summary>Adds an escaped path segment, with one '/' between segments.</summary>
    public RequestUrlBuilder AppendToPath<T>(T path)
    {
        var text = Format(path);
        if (string.IsNullOrEmpty(text))
            return this;
        if (this.path.Length > 0 && this.path[^1] != '/')
            this.path.Append('/');
        this.path.Append(string.Join("/", text.TrimStart('/').Split('/').Select(Uri.EscapeDataString)));
        return this;
    }

    /// <summary>Adds key=value, both escaped; a null value adds nothing.</summary>
    public RequestUrlBuilder AppendToQuery<T>(string parameterKey, T value)
    {
        if (value == null)
            return this;
        if (query.Length > 0)
            query.Append('&');
        query.Append(Uri.EscapeDataString(parameterKey)).Append('=').Append(Uri.EscapeDataString(Format(value)));
        return this;
    }

    public Uri Build()
    {
        var url = query.Length == 0 ? path.ToString() : $"{path}?{query}";
        return new Uri(url, url.Length == 0 ? UriKind.Relative : UriKind.RelativeOrAbsolute);
    }

    public override string ToString() => Build().OriginalString;

    private static string Format<T>(T value) => value switch
    {
        null => string.Empty,
        bool b => b ? "true" : "false",
        DateTime d => d.ToString("O", CultureInfo.InvariantCulture),
        DateTimeOffset d => d.ToString("O", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString() ?? string.Empty
    };
}

/*
 * Holds one optional root API key as a settable, nullable string.
 */
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.Web.Context.Configuration;

public class RootApiKeyConfiguration
{
    [AllowMutable]
    public string? RootApiKey { get; set; }
}

/*
 * Normativ.API connection settings; ApiKey stays settable so it can be filled after binding.
 */
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.Normativ.Api.Client.Configuration;

public class NormativApiClientConfiguration
{
    public string ApiUrl { get; init; }
    [AllowMutable]
    public string ApiKey { get; set; }
}

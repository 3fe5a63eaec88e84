/*
 * Base URL and key for the service. Unset values stay empty strings.
 */
namespace TelnoVik.Talk.Focus.Configuration;

public class FocusConfiguration
{
    public string ApiUrl { get; init; } = string.Empty;
    public string ApiKey { get; init; } = string.Empty;
}

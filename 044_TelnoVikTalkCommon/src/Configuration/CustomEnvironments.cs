namespace TelnoVik.Talk.Common.Configuration;

/// <summary>
/// EnvironmentSettings compares these names case-insensitively.
/// </summary>
public static class CustomEnvironments
{
    public const string OnPremProduction = "OnPremProduction";
    public const string OnPremDevelopment = "OnPremDevelopment";
    public const string CloudProduction = "CloudProduction";
    public const string CloudDevelopment = "CloudDevelopment";
}

namespace TelnoVik.Talk.Common.Configuration;

/// <summary>
/// Reads the hosting environment name and the test-runner flags from process environment variables.
/// </summary>
public static class EnvironmentSettings
{
    private const string FunctionalTestsRunnerVariable = "FUNCTIONAL_TESTS_RUNNER";
    private const string PlaywrightTestsRunnerVariable = "PLAYWRIGHT_TESTS_RUNNER";

    /// <summary>
    /// ASPNETCORE_ENVIRONMENT wins; DOTNET_ENVIRONMENT is read only when the first is unset, and
    /// the result is null if neither is set.
    /// </summary>
    public static string? EnvironmentName =>
        Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");

    public static bool IsOnPrem()
    {
        return Is(CustomEnvironments.OnPremProduction) || Is(CustomEnvironments.OnPremDevelopment);
    }

    public static bool IsProduction()
    {
        // Plain "Production" also counts, alongside the cloud and on-prem production names.
        return Is("Production") || Is(CustomEnvironments.CloudProduction) || Is(CustomEnvironments.OnPremProduction);
    }

    public static bool IsStaging()
    {
        return Is("Staging");
    }

    public static bool IsFunctionalTestsRunner()
    {
        return IsSet(FunctionalTestsRunnerVariable);
    }

    public static bool IsPlaywrightTestsRunner()
    {
        return IsSet(PlaywrightTestsRunnerVariable);
    }

    private static bool Is(string environmentName)
    {
        return string.Equals(EnvironmentName, environmentName, StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsSet(string variable)
    {
        // Only a value that parses as true counts; "1", "yes" or an unset variable give false.
        return bool.TryParse(Environment.GetEnvironmentVariable(variable), out var value) && value;
    }
}

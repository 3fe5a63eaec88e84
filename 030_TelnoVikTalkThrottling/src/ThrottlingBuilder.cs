/*
 * Builds a ThrottlingDefinition out of string properties; the extension methods add flags and
 * limits to the same instance and return it for chaining.
 */
namespace TelnoVik.Talk.Throttling;

public static class ThrottlingBuilder
{
    public static ThrottlingDefinition Create(string key)
    {
        var throttlingDefinition = ThrottlingDefinition.Create();
        throttlingDefinition.Properties["RequestKey"] = key;
        return throttlingDefinition;
    }

    public static ThrottlingDefinition AddRateLimit(this ThrottlingDefinition throttlingDefinition, int allowedRequestsAmount, TimeSpan period)
    {
        // Example: AddRateLimit(100, TimeSpan.FromMinutes(1)) stores "True", "100" and "00:01:00";
        // a repeated call overwrites these values.
        throttlingDefinition.Properties["CheckRateLimit"] = true.ToString();
        throttlingDefinition.Properties["AllowedRequestsAmount"] = allowedRequestsAmount.ToString();
        throttlingDefinition.Properties["Period"] = period.ToString();
        return throttlingDefinition;
    }

    public static ThrottlingDefinition AddParallelQuota(this ThrottlingDefinition throttlingDefinition, int allowParallelRequestQuota)
    {
        throttlingDefinition.Properties["CheckParallelRequest"] = true.ToString();
        throttlingDefinition.Properties["AllowParallelRequestAmount"] = allowParallelRequestQuota.ToString();
        return throttlingDefinition;
    }
}

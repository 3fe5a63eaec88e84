/*
 * Collects the names of throttling settings as string constants, so code can share one spelling
 * for each setting.
 */
namespace TelnoVik.Talk.Throttling.Domain;

public static class ThrottlingProperties
{
    /// <summary>
    /// Its string value is RequestKey, not Key.
    /// </summary>
    public const string Key = "RequestKey";
    public const string AllowedRequestsAmount = "AllowedRequestsAmount";
    public const string Period = "Period";
    public const string AllowParallelRequestAmount = "AllowParallelRequestAmount";
    public const string CheckRateLimit = "CheckRateLimit";
    public const string CheckParallelRequest = "CheckParallelRequest";
}

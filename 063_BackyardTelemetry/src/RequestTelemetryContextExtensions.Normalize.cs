namespace Backyard.Telemetry;

public static partial class RequestTelemetryContextExtensions
{
    /// <summary>
    /// Every character other than a Latin letter or digit becomes '_', so the value is one metric path segment.
    /// </summary>
    private static string NormalizeMetrics(string value) =>
        string.Create(value.Length, value, (span, source) =>
        {
            for (var i = 0; i < source.Length; i++)
                span[i] = IsLatinOrDigit(source[i]) ? source[i] : '_';
        });
}

/*
 * Tag key names for MetricTag entries. RequestPath, HttpMethod, ClientId and StatusCode are set by
 * the request telemetry code.
 */
namespace Backyard.Telemetry;

internal static class Tags
{
    public const string MetricsCategory = "category";
    public const string MetricsSubCategory = "subCategory";

    public const string ClientId = "clientId";
    public const string RequestPath = "requestPath";
    public const string HttpMethod = "httpMethod";
    public const string StatusCode = "statusCode";
}

// Stand-in for Vostok.ClusterClient.Context: carries the flowing context properties in a request header.
using System.Net;
using Vostok.Clusterclient.Core;
using Vostok.Context;

namespace Vostok.Clusterclient.Context;

public static class DistributedContextConfigurationExtensions
{
    public const string HeaderName = "Context-Properties";

    /// <summary>Each request gets the current FlowingContext properties as name=value pairs, URL-encoded and comma-separated.</summary>
    public static void SetupDistributedContext(this IClusterClientConfiguration configuration) =>
        configuration.AddRequestTransform(request =>
        {
            var properties = FlowingContext.Properties.Current;
            return properties.Count == 0
                ? request
                : request.WithHeader(HeaderName, string.Join(",", properties.Select(p => $"{WebUtility.UrlEncode(p.Key)}={WebUtility.UrlEncode(Convert.ToString(p.Value))}")));
        });
}

/*
 * Immutable client settings that StatsDClientFactory builds from configuration and passes to the
 * pooled StatsD client.
 */
using TelnoVik.Graphite.Client;
using System.Net;

namespace Backyard.Telemetry.Graphite;

internal class GraphiteTopology : IGraphiteClientSettings
{
    public GraphiteTopology(bool enabled, string globalPathPrefix, DnsEndPoint graphiteEndPoint)
    {
        Enabled = enabled;
        GlobalPathPrefix = globalPathPrefix;
        GraphiteEndPoint = graphiteEndPoint;
        // Both endpoints use the same host and port taken from configuration.
        StatsDEndPoint = graphiteEndPoint;
    }

    public bool Enabled { get; }
    public string GlobalPathPrefix { get; }
    public DnsEndPoint StatsDEndPoint { get; }
    public DnsEndPoint GraphiteEndPoint { get; }
    public GraphiteProtocol GraphiteProtocol { get; }
    public string AnnotationsUrl { get; }
}

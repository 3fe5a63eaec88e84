/*
 * A Vostok cluster provider that also reports a service name.
 */
using Vostok.Clusterclient.Core.Topology;

namespace Portal.Common
{
    internal interface IAlwissClusterProvider : IClusterProvider
    {
        string ServiceName { get; }
    }
}

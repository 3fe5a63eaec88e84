/*
 * Extends the cluster provider interface with a read-only topology name.
 */
using Vostok.Clusterclient.Core.Topology;

namespace Portal.ClientEx.Common.ClusterClient {
	internal interface ITopologyNameClusterProvider : IClusterProvider {
		string TopologyName { get; }
	}
}

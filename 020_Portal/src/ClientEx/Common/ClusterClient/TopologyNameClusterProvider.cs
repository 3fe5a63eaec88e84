/*
 * Keeps a topology name and resolves its replica URIs from cluster configuration at the path with
 * that same name.
 */
using System;
using System.Collections.Generic;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Topology.CC;
using Vostok.ClusterConfig.Client;
using Vostok.ClusterConfig.Client.Abstractions;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Common.ClusterClient
{
    internal class TopologyNameClusterProvider : ITopologyNameClusterProvider, IClusterProvider
    {
        private readonly ClusterConfigClusterProvider defaultClusterProvider;

        public TopologyNameClusterProvider(string topologyName, ILog log)
        {
            // Both the name and the log are required, and a null for either throws
            // ArgumentNullException.
            TopologyName = topologyName ?? throw new ArgumentNullException(nameof(topologyName));
            defaultClusterProvider = new ClusterConfigClusterProvider(ClusterConfigClient.Default, new ClusterConfigPath(topologyName), log ?? throw new ArgumentNullException(nameof(log)));
        }

        public string TopologyName { get; }

        /// <summary>
        /// Each call delegates to the ClusterConfig provider.
        /// </summary>
        public IList<Uri> GetCluster()
        {
            return defaultClusterProvider.GetCluster();
        }
    }
}

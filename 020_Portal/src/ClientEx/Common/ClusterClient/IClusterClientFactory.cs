/*
 * Declares creation of a cluster client from a log, a setup override and an optional default
 * timeout.
 */
using System;
using Vostok.Clusterclient.Core;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Common.ClusterClient {
	public interface IClusterClientFactory {
		IClusterClient InitializeClusterClient(ILog log, ClusterClientSetup configOverride, TimeSpan? defaultTimeout = null);
	}
}

/*
 * Converts a ClusterResult to a ClientResult, typed with a reference-type payload or untyped.
 */
using Kontur.Api.Client;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    public interface IClusterResultExtractor
    {
        ClientResult<T> ExtractResult<T>(ClusterResult clusterResult) where T : class;

        ClientResult ExtractResult(ClusterResult clusterResult);
    }
}

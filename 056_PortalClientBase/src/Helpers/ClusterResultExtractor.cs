/*
 * Turns a cluster result into a client result with the injected content serializer. The generic
 * overload deserializes the response body into T, and the non-generic one yields a stream result.
 */
using Kontur.Api.Client;
using Kontur.Api.Client.Vostok.Extensions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    internal class ClusterResultExtractor : IClusterResultExtractor
    {
        private readonly IContentSerializer contentSerializer;

        public ClusterResultExtractor(IContentSerializer contentSerializer)
        {
            this.contentSerializer = contentSerializer;
        }

        /// <summary>
        /// The class constraint on T matches the extension's requirement for reference-type
        /// results.
        /// </summary>
        public ClientResult<T> ExtractResult<T>(ClusterResult clusterResult) where T : class
            => clusterResult.ToClientResult<T>(contentSerializer);

        public ClientResult ExtractResult(ClusterResult clusterResult)
            => clusterResult.ToClientStreamResult(contentSerializer);
    }
}

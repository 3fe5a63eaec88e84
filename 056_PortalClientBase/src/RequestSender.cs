/*
 * Sends HTTP requests through a lazily obtained cluster client and turns each cluster result into
 * a client result. Each send first builds the request with the request builder, then asks the lazy
 * holder for the client. When no client comes back, it returns a failure with status 424 and a
 * setup error instead of sending. Otherwise the request goes out with the caller's timeout and
 * strategy, and the result extractor maps the reply. The buffered variants dispose the cluster
 * result after extraction, while the stream variant leaves it open so the caller can read the
 * body.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Kontur.Api.Client;
using Kontur.Api.Client.Errors;
using Kontur.Api.Client.Vostok.Extensions;
using Portal.Client.Base.Helpers;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;

namespace Portal.Client.Base
{
    public class RequestSender : IRequestSender
    {
        /// <summary>
        /// The client is fetched on every call through GetValueOrError and never in the
        /// constructor, so a failed setup shows up as a 424 result from a send.
        /// </summary>
        private readonly RepeatableLazy<IClusterClient> clusterClient;
        private readonly IRequestBuilder requestBuilder;
        private readonly IClusterResultExtractor clusterResultExtractor;

        internal RequestSender(RepeatableLazy<IClusterClient> clusterClient, IRequestBuilder requestBuilder, IClusterResultExtractor clusterResultExtractor)
        {
            this.requestBuilder = requestBuilder ?? throw new ArgumentNullException(nameof(requestBuilder));
            this.clusterResultExtractor = clusterResultExtractor ?? throw new ArgumentNullException(nameof(clusterResultExtractor));
            this.clusterClient = clusterClient ?? throw new ArgumentNullException(nameof(clusterClient));
        }

        public async Task<ClientResult<T>> SendRequestAsync<T>(string httpMethod, string uri,
            [CanBeNull] object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null) where T : class
        {
            // The request is built before the client is fetched, so any exception from the builder
            // propagates whatever state the client is in.
            var request = requestBuilder.BuildRequest(httpMethod, uri, requestEntity);

            var (sender, error) = await clusterClient.GetValueOrError().ConfigureAwait(false);

            if (sender == null)
                return ClientResults.Failure<T>(GetSetupClientError(error), 424);

            // The using disposes the cluster result as soon as extraction returns, so the
            // extractor must have read everything it needs by then.
            using (var result = await sender.SendAsync(request, timeout: timeout, strategy: strategy).ConfigureAwait(false))
            {
                return clusterResultExtractor.ExtractResult<T>(result);
            }
        }

        public async Task<ClientResult> SendRequestAsync(string httpMethod, string uri,
            [CanBeNull] object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
        {
            var request = requestBuilder.BuildRequest(httpMethod, uri, requestEntity);

            var (sender, error) = await clusterClient.GetValueOrError().ConfigureAwait(false);

            if (sender == null)
                return ClientResults.Failure(GetSetupClientError(error), 424);

            using (var result = await sender.SendAsync(request, timeout: timeout, strategy: strategy).ConfigureAwait(false))
            {
                return clusterResultExtractor.ExtractResult(result);
            }
        }

        public async Task<ClientStreamResult> SendRequestWithStreamResponseAsync(string httpMethod, string uri,
            [CanBeNull] object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
        {
            var request = requestBuilder.BuildRequest(httpMethod, uri, requestEntity);

            var (sender, error) = await clusterClient.GetValueOrError().ConfigureAwait(false);

            if (sender == null)
                return ClientResults.StreamFailure(GetSetupClientError(error), 424);

            // There is no using here, because disposing the result would close the response stream
            // handed to the caller. Only the results of the replicas that were not chosen are
            // released below.
            var result = await sender.SendAsync(request, timeout: timeout, strategy: strategy).ConfigureAwait(false);

            // The as cast gives null when the extractor returns anything other than a
            // ClientStreamResult, and that null is returned as it is.
            var clientResult = clusterResultExtractor.ExtractResult(result) as ClientStreamResult;
            result.DisposeIgnoredReplicaResults();

            return clientResult;
        }

        /// <summary>
        /// Puts the setup exception's message after a fixed prefix and reports it under the code
        /// "client_creating_error".
        /// </summary>
        private static Error GetSetupClientError(Exception e)
        {
            return new Error
            {
                Code = "client_creating_error",
                Message = "Ошибки при конфигурации клиента: " + e.Message
            };
        }
    }
}

/*
 * Sends requests through a cluster client and turns each response into a success or error result
 * using pluggable deserializers. The two shorter overloads fill in the default content parsers and
 * forward to the fully generic one, which makes the only network call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Normativ.PublicApi.Client.Core.Helpers;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Kontur.IDevOps.Core.Result;

namespace Normativ.PublicApi.Client.Core.CoreClient
{
    public class NormativApiClusterClient : INormativApiHttpClient
    {
        private readonly IClusterClient clusterClient;

        public NormativApiClusterClient(IClusterClient clusterClient)
        {
            this.clusterClient = clusterClient;
        }

        /// <summary>
        /// Uses the default JSON body parser for the value and the default error parser for
        /// failures.
        /// </summary>
        public Task<Result<T, HttpResultError>> SendRequestAsync<T>(
            Request request,
            TimeSpan? timeout,
            CancellationToken cancellationToken = default) where T : class =>
            SendRequestAsync<T>(request, ResponseExtensions.ParseFromContentAsync<T>, timeout, cancellationToken);

        public Task<Result<T, HttpResultError>> SendRequestAsync<T>(
            Request request,
            ResultDeserializer<T> resultDeserializer,
            TimeSpan? timeout,
            CancellationToken cancellationToken = default) where T : class =>
            SendRequestAsync<T, HttpResultError>(request, resultDeserializer, ResponseExtensions.ParseErrorFromContentAsync, timeout, cancellationToken);

        public async Task<Result<T, TError>>
            SendRequestAsync<T, TError>(
                Request request,
                ResultDeserializer<T> resultDeserializer,
                ErrorDeserializer<TError> errorDeserializer,
                TimeSpan? timeout,
                CancellationToken cancellationToken = default)
            where T : class
            where TError : ResultError
        {
            // ConfigureAwait(false) keeps the continuations off the caller's synchronization
            // context.
            var response = await this.clusterClient.SendAsync(request, null, timeout, cancellationToken).ConfigureAwait(false);
            // Only status 200 on a successful response counts as success; a 204 or any other code
            // goes to the error deserializer, so an endpoint answering with no body also produces
            // an error result.
            return response.Response.IsSuccessful && response.Response.Code == ResponseCode.Ok
                ? (await resultDeserializer(response.Response, cancellationToken).ConfigureAwait(false)).ToSuccessResult<T, TError>()
                : (await errorDeserializer(response.Response, cancellationToken).ConfigureAwait(false)).ToErrorResult<T, TError>();
        }
    }
}

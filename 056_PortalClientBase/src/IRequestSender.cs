/*
 * Sends an HTTP request by method and URI with an optional body, request strategy and timeout,
 * returning a typed payload, a bare result or a streamed response. A null body, strategy or
 * timeout is allowed, and what each means is left to implementations.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Kontur.Api.Client;
using Vostok.Clusterclient.Core.Strategies;

namespace Portal.Client.Base
{
    public interface IRequestSender
    {
        Task<ClientResult<T>> SendRequestAsync<T>(string httpMethod, string uri,
            [CanBeNull] object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null) where T : class;

        Task<ClientResult> SendRequestAsync(string httpMethod, string uri,
            [CanBeNull] object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null);

        Task<ClientStreamResult> SendRequestWithStreamResponseAsync(string httpMethod, string uri,
            [CanBeNull] object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null);
    }
}

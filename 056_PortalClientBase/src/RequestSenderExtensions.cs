/*
 * Gives IRequestSender one shortcut for each HTTP verb. Each shortcut forwards uri, entity,
 * strategy and timeout unchanged to the matching sender method, with only the verb string filled
 * in. There are three families: typed results deserialized into TResponse, untyped results for
 * calls whose body is not needed, and stream results for GET and POST only. None of them adds
 * logic, so behaviour such as the 424 setup failure comes entirely from the sender implementation.
 */
using System;
using System.Threading.Tasks;
using Kontur.Api.Client;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;

namespace Portal.Client.Base
{
    public static class RequestSenderExtensions
    {
        /// <summary>
        /// GET still accepts requestEntity and passes it to the sender like any other verb, so
        /// whether a body goes out with GET is decided by the request builder.
        /// </summary>
        public static Task<ClientResult<TResponse>> GetAsync<TResponse>(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            where TResponse : class
            => sender.SendRequestAsync<TResponse>("GET", uri, requestEntity, strategy, timeout);

        public static Task<ClientResult<TResponse>> PutAsync<TResponse>(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            where TResponse : class
            => sender.SendRequestAsync<TResponse>("PUT", uri, requestEntity, strategy, timeout);

        public static Task<ClientResult<TResponse>> PatchAsync<TResponse>(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            where TResponse : class
            => sender.SendRequestAsync<TResponse>("PATCH", uri, requestEntity, strategy, timeout);

        public static Task<ClientResult<TResponse>> PostAsync<TResponse>(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            where TResponse : class
            => sender.SendRequestAsync<TResponse>("POST", uri, requestEntity, strategy, timeout);

        /// <summary>
        /// DELETE also forwards requestEntity, so a body can accompany a delete when the caller
        /// supplies one.
        /// </summary>
        public static Task<ClientResult<TResponse>> DeleteAsync<TResponse>(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            where TResponse : class
            => sender.SendRequestAsync<TResponse>("DELETE", uri, requestEntity, strategy, timeout);

        /// <summary>
        /// These untyped overloads differ from the typed ones only by the missing type argument.
        /// Calling sender.GetAsync("items") selects this one, while
        /// sender.GetAsync&lt;Item&gt;("items") selects the typed version.
        /// </summary>
        public static Task<ClientResult> GetAsync(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            => sender.SendRequestAsync("GET", uri, requestEntity, strategy, timeout);

        public static Task<ClientResult> PutAsync(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            => sender.SendRequestAsync("PUT", uri, requestEntity, strategy, timeout);

        public static Task<ClientResult> PatchAsync(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            => sender.SendRequestAsync("PATCH", uri, requestEntity, strategy, timeout);

        public static Task<ClientResult> PostAsync(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            => sender.SendRequestAsync("POST", uri, requestEntity, strategy, timeout);

        public static Task<ClientResult> DeleteAsync(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            => sender.SendRequestAsync("DELETE", uri, requestEntity, strategy, timeout);

        /// <summary>
        /// The stream result is returned without being disposed here, so releasing it is left to
        /// the caller.
        /// </summary>
        public static Task<ClientStreamResult> GetWithStreamAsync(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            => sender.SendRequestWithStreamResponseAsync("GET", uri, requestEntity, strategy, timeout);

        /// <summary>
        /// Like GetWithStreamAsync, but sends POST, so an entity can be posted while the response
        /// is read as a stream.
        /// </summary>
        public static Task<ClientStreamResult> PostWithStreamAsync(this IRequestSender sender,
            string uri, object requestEntity = null, IRequestStrategy strategy = null, TimeSpan? timeout = null)
            => sender.SendRequestWithStreamResponseAsync("POST", uri, requestEntity, strategy, timeout);
    }
}

/*
 * Builds Vostok cluster-client requests for five HTTP verbs and sends them through
 * IClusterClient.SendAsync, returning the raw ClusterResult task for the caller to convert. POST,
 * PATCH and PUT serialize a typed body through RequestExtensions.WithContent, which also sets the
 * Content-Type header from the serializer. GET and DELETE send no body. Timeout, strategy,
 * priority and token are passed through as given, so null values leave the choice to the client. A
 * null client or URI throws ArgumentNullException before any request is built.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;

namespace Kontur.Api.Client.Vostok.Extensions
{
    public static class ClusterClientExtensions
    {
        /// <summary>
        /// The serializer and value are not checked here; WithContent throws ArgumentNullException
        /// for either being null, so a null body cannot be posted through this method.
        /// </summary>
        public static Task<ClusterResult> PostAsync<T>(
            this IClusterClient client,
            Uri relativeUri,
            IContentSerializer serializer,
            T value,
            TimeSpan? timeout = null,
            IRequestStrategy strategy = null,
            RequestPriority? priority = null,
            CancellationToken token = default(CancellationToken))
        {
            if (client == null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            if (relativeUri == null)
            {
                throw new ArgumentNullException(nameof(relativeUri));
            }

            var request = Request.Post(relativeUri);
            // The request returned by WithContent is the one carrying the body and Content-Type
            // header, so it must replace the local variable before sending.
            request = request.WithContent(serializer, value);

            // The URI is relative, so the client resolves it against whichever replica it picks;
            // the call itself does not inspect the response status.
            return client.SendAsync(request, timeout, strategy, priority, token);
        }

        /// <summary>
        /// Same guard and send path as PostAsync, but no content is attached.
        /// </summary>
        public static Task<ClusterResult> GetAsync(
            this IClusterClient client,
            Uri relativeUri,
            TimeSpan? timeout = null,
            IRequestStrategy strategy = null,
            RequestPriority? priority = null,
            CancellationToken token = default(CancellationToken))
        {
            if (client == null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            if (relativeUri == null)
            {
                throw new ArgumentNullException(nameof(relativeUri));
            }

            var request = Request.Get(relativeUri);

            return client.SendAsync(request, timeout, strategy, priority, token);
        }

        public static Task<ClusterResult> PatchAsync<T>(
            this IClusterClient client,
            Uri relativeUri,
            IContentSerializer serializer,
            T value,
            TimeSpan? timeout = null,
            IRequestStrategy strategy = null,
            RequestPriority? priority = null,
            CancellationToken token = default(CancellationToken))
        {
            if (client == null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            if (relativeUri == null)
            {
                throw new ArgumentNullException(nameof(relativeUri));
            }

            var request = Request.Patch(relativeUri);
            // The reassignment matters for the same reason as in PostAsync: without it the PATCH
            // would go out without its body.
            request = request.WithContent(serializer, value);

            return client.SendAsync(request, timeout, strategy, priority, token);
        }

        public static Task<ClusterResult> PutAsync<T>(
            this IClusterClient client,
            Uri relativeUri,
            IContentSerializer serializer,
            T value,
            TimeSpan? timeout = null,
            IRequestStrategy strategy = null,
            RequestPriority? priority = null,
            CancellationToken token = default(CancellationToken))
        {
            if (client == null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            if (relativeUri == null)
            {
                throw new ArgumentNullException(nameof(relativeUri));
            }

            var request = Request.Put(relativeUri);
            // The PUT body is built exactly as for POST and PATCH, from the compile-time type T.
            request = request.WithContent(serializer, value);

            return client.SendAsync(request, timeout, strategy, priority, token);
        }

        /// <summary>
        /// Like GetAsync, this sends a bodiless request; DELETE with a payload is not supported by
        /// this overload set.
        /// </summary>
        public static Task<ClusterResult> DeleteAsync(
            this IClusterClient client,
            Uri relativeUri,
            TimeSpan? timeout = null,
            IRequestStrategy strategy = null,
            RequestPriority? priority = null,
            CancellationToken token = default(CancellationToken))
        {
            if (client == null)
            {
                throw new ArgumentNullException(nameof(client));
            }

            if (relativeUri == null)
            {
                throw new ArgumentNullException(nameof(relativeUri));
            }

            var request = Request.Delete(relativeUri);

            return client.SendAsync(request, timeout, strategy, priority, token);
        }
    }
}

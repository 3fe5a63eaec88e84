/*
 * Adds convenience overloads over IViews. The asynchronous ones fill in
 * DefaultTimeouts.DefaultTimeout, and the synchronous ones block on the asynchronous calls with
 * either the default timeout or a timeout the caller gives. No overload adds logic of its own;
 * each forwards to SearchDocumentsAsync or CountDocumentsAsync on the interface.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public static class ViewsExtensions
    {
        public static Drive2Result<IReadOnlyList<Document>> SearchDocuments(
            this IViews views,
            SearchOnViewRequest request)
        {
            // GetAwaiter().GetResult() blocks the calling thread until the task completes and
            // rethrows a failure's exception directly rather than wrapped in an
            // AggregateException.
            return views.SearchDocumentsAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public static Drive2Result<DocumentsCount> CountDocuments(
            this IViews views,
            CountOnViewRequest request)
        {
            return views.CountDocumentsAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns the interface's task directly without awaiting it, so the caller observes the
        /// same task and any failure in it.
        /// </summary>
        public static Task<Drive2Result<IReadOnlyList<Document>>> SearchDocumentsAsync(
            this IViews views,
            SearchOnViewRequest request)
        {
            return views.SearchDocumentsAsync(request, DefaultTimeouts.DefaultTimeout);
        }

        public static Task<Drive2Result<DocumentsCount>> CountDocumentsAsync(
            this IViews views,
            CountOnViewRequest request)
        {
            return views.CountDocumentsAsync(request, DefaultTimeouts.DefaultTimeout);
        }

        /// <summary>
        /// Same blocking wait as above, but with the caller's timeout in place of the default.
        /// </summary>
        public static Drive2Result<IReadOnlyList<Document>> SearchDocuments(
            this IViews views,
            SearchOnViewRequest request,
            System.TimeSpan timeout)
        {
            return views.SearchDocumentsAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public static Drive2Result<DocumentsCount> CountDocuments(
            this IViews views,
            CountOnViewRequest request,
            System.TimeSpan timeout)
        {
            return views.CountDocumentsAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }
}

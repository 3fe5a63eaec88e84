/*
 * Blocking counterparts of the async document operations: each method starts the async call and
 * waits on the calling thread for its Drive2Result. The first group takes an explicit timeout. The
 * second group supplies DefaultTimeouts.DefaultTimeout itself and calls the two-argument async
 * method directly, without going through the async default-timeout wrappers. Waiting through
 * GetAwaiter().GetResult() makes an exception from the async call surface as that exception, not
 * wrapped in an AggregateException as Task.Result or Wait() would wrap it. The thread stays
 * blocked until the task completes, so these methods are meant for code that cannot await.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public static partial class DocumentsExtensions
    {
        /// <summary>
        /// Blocks until the async write completes and returns its result as is; the timeout is
        /// passed through untouched and is not enforced here.
        /// </summary>
        public static Drive2Result<Document> Write(
            this IDocuments documents,
            WriteDocumentRequest request,
            TimeSpan timeout
        ) =>
            documents.WriteAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Path-based Get; the GetDocumentByUrlRequest overload further down is selected instead
        /// when that request type is passed.
        /// </summary>
        public static Drive2Result<Document> Get(
            this IDocuments documents,
            GetDocumentRequest request,
            TimeSpan timeout
        ) =>
            documents.GetAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Returns the downloaded bytes wrapped in DownloadedContent, exactly as the async
        /// GetContentAsync produced them.
        /// </summary>
        public static Drive2Result<DownloadedContent> GetContent(
            this IDocuments documents,
            GetDocumentContentRequest request,
            TimeSpan timeout
        ) =>
            documents.GetContentAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Fetches document metadata and content in one call by waiting on
        /// GetDocumentAndContentAsync.
        /// </summary>
        public static Drive2Result<DocumentAndContent> GetDocumentAndContent(
            this IDocuments documents,
            GetDocumentRequest request,
            TimeSpan timeout
        ) =>
            documents.GetDocumentAndContentAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// The parameter is named timeoutPerRequest but is forwarded unchanged as the single
        /// timeout argument of GetContentStreamAsync; the returned Stream is handed to the caller
        /// without being read or disposed here.
        /// </summary>
        public static Drive2Result<Stream> GetContentStream(
            this IDocuments documents,
            GetDocumentContentStreamRequest request,
            TimeSpan timeoutPerRequest
        ) =>
            documents.GetContentStreamAsync(request, timeoutPerRequest).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Applies a patch and returns the resulting Document from the awaited PatchAsync result.
        /// </summary>
        public static Drive2Result<Document> Patch(
            this IDocuments documents,
            PatchDocumentRequest request,
            TimeSpan timeout
        ) =>
            documents.PatchAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Copy, Move, Delete and DeletePublicLink return Drive2Result&lt;Unit&gt;, so success or
        /// failure is read from the result, not from a returned value.
        /// </summary>
        public static Drive2Result<Unit> Copy(
            this IDocuments documents,
            CopyDocumentRequest request,
            TimeSpan timeout
        ) =>
            documents.CopyAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<Unit> Move(
            this IDocuments documents,
            MoveDocumentRequest request,
            TimeSpan timeout
        ) =>
            documents.MoveAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// The list in the result is read-only; an empty search outcome is whatever the async call
        /// returns, with no conversion here.
        /// </summary>
        public static Drive2Result<IReadOnlyList<Document>> Search(
            this IDocuments documents,
            SearchDocumentsRequest request,
            TimeSpan timeout
        ) =>
            documents.SearchAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<DocumentsCount> Count(
            this IDocuments documents,
            CountDocumentsRequest request,
            TimeSpan timeout
        ) =>
            documents.CountAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();


        /// <summary>
        /// Blocking delete; any exception thrown by DeleteAsync propagates to the caller unwrapped.
        /// </summary>
        public static Drive2Result<Unit> Delete(
            this IDocuments documents,
            DeleteDocumentRequest request,
            TimeSpan timeout
        ) =>
            documents.DeleteAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Waits for CreatePublicLinkAsync and returns the PublicLink result.
        /// </summary>
        public static Drive2Result<PublicLink> CreatePublicLink(
            this IDocuments documents,
            CreateLinkRequest request,
            TimeSpan timeout
        ) =>
            documents.CreatePublicLinkAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<Unit> DeletePublicLink(
            this IDocuments documents,
            DeletePublicLinkRequest request,
            TimeSpan timeout
        ) =>
            documents.DeletePublicLinkAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// By-URL Get: chosen over the path-based overload purely because the request is a
        /// GetDocumentByUrlRequest.
        /// </summary>
        public static Drive2Result<Document> Get(
            this IDocuments documents,
            GetDocumentByUrlRequest request,
            TimeSpan timeout
        ) =>
            documents.GetAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// By-URL content download; the request type alone separates it from the path-based
        /// GetContent above.
        /// </summary>
        public static Drive2Result<DownloadedContent> GetContent(
            this IDocuments documents,
            GetDocumentContentByUrlRequest request,
            TimeSpan timeout
        ) =>
            documents.GetContentAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<DocumentAndContent> GetDocumentAndContent(
            this IDocuments documents,
            GetDocumentByUrlRequest request,
            TimeSpan timeout
        ) =>
            documents.GetDocumentAndContentAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Blocking by-URL stream download; as with GetContentStream, the per-request timeout name
        /// has no separate meaning here.
        /// </summary>
        public static Drive2Result<Stream> GetContentStreamByUrl(
            this IDocuments documents,
            GetDocumentContentStreamByUrlRequest request,
            TimeSpan timeoutPerRequest
        ) =>
            documents.GetContentStreamByUrlAsync(request, timeoutPerRequest).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// From here on, overloads without a timeout use DefaultTimeouts.DefaultTimeout and
        /// otherwise behave exactly like the explicit-timeout versions above.
        /// </summary>
        public static Drive2Result<Document> Write(
            this IDocuments documents,
            WriteDocumentRequest request
        ) =>
            documents.WriteAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Default-timeout path-based Get; the GetDocumentByUrlRequest overload at the end covers
        /// by-URL reads.
        /// </summary>
        public static Drive2Result<Document> Get(
            this IDocuments documents,
            GetDocumentRequest request
        ) =>
            documents.GetAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<DownloadedContent> GetContent(
            this IDocuments documents,
            GetDocumentContentRequest request
        ) =>
            documents.GetContentAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<DocumentAndContent> GetDocumentAndContent(
            this IDocuments documents,
            GetDocumentRequest request
        ) =>
            documents.GetDocumentAndContentAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Default-timeout stream download; the stream is returned unread to the caller.
        /// </summary>
        public static Drive2Result<Stream> GetContentStream(
            this IDocuments documents,
            GetDocumentContentStreamRequest request
        ) =>
            documents.GetContentStreamAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<Document> Patch(
            this IDocuments documents,
            PatchDocumentRequest request
        ) =>
            documents.PatchAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<Unit> Copy(
            this IDocuments documents,
            CopyDocumentRequest request
        ) =>
            documents.CopyAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<Unit> Move(
            this IDocuments documents,
            MoveDocumentRequest request
        ) =>
            documents.MoveAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Default-timeout search with the same read-only list result as the explicit version.
        /// </summary>
        public static Drive2Result<IReadOnlyList<Document>> Search(
            this IDocuments documents,
            SearchDocumentsRequest request
        ) =>
            documents.SearchAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<DocumentsCount> Count(
            this IDocuments documents,
            CountDocumentsRequest request
        ) =>
            documents.CountAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Default-timeout delete, reported through Drive2Result&lt;Unit&gt;.
        /// </summary>
        public static Drive2Result<Unit> Delete(
            this IDocuments documents,
            DeleteDocumentRequest request
        ) =>
            documents.DeleteAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<PublicLink> CreatePublicLink(
            this IDocuments documents,
            CreateLinkRequest request
        ) =>
            documents.CreatePublicLinkAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<Unit> DeletePublicLink(
            this IDocuments documents,
            DeletePublicLinkRequest request
        ) =>
            documents.DeletePublicLinkAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Default-timeout by-URL Get, selected by the request type.
        /// </summary>
        public static Drive2Result<Document> Get(
            this IDocuments documents,
            GetDocumentByUrlRequest request
        ) =>
            documents.GetAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<DownloadedContent> GetContent(
            this IDocuments documents,
            GetDocumentContentByUrlRequest request
        ) =>
            documents.GetContentAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<DocumentAndContent> GetDocumentAndContent(
            this IDocuments documents,
            GetDocumentByUrlRequest request
        ) =>
            documents.GetDocumentAndContentAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Default-timeout by-URL stream download, the last of the blocking wrappers.
        /// </summary>
        public static Drive2Result<Stream> GetContentStreamByUrl(
            this IDocuments documents,
            GetDocumentContentStreamByUrlRequest request
        ) =>
            documents.GetContentStreamByUrlAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();
    }
}

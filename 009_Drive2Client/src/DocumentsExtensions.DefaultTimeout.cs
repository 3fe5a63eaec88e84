/*
 * Async document operations that take no timeout argument: each overload forwards its request
 * unchanged to the matching two-argument IDocuments call, with DefaultTimeouts.DefaultTimeout as
 * the timeout. Together with the blocking wrappers in the other part of this partial class,
 * callers get a sync and an async form of every operation, with or without an explicit timeout.
 * Overloads that share a name, such as GetAsync, are told apart only by the request type. That
 * type picks between the path-based request and the by-URL request.
 */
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
        /// Returns the same Drive2Result task the two-argument call produces, so failures and error
        /// codes arrive exactly as that call reports them.
        /// </summary>
        public static Task<Drive2Result<Document>> WriteAsync(
            this IDocuments documents,
            WriteDocumentRequest request
        ) =>
            documents.WriteAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<Document>> GetAsync(
            this IDocuments documents,
            GetDocumentRequest request
        ) =>
            documents.GetAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<DownloadedContent>> GetContentAsync(
            this IDocuments documents,
            GetDocumentContentRequest request
        ) =>
            documents.GetContentAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<DocumentAndContent>> GetDocumentAndContentAsync(
            this IDocuments documents,
            GetDocumentRequest request
        ) =>
            documents.GetDocumentAndContentAsync(request, DefaultTimeouts.DefaultTimeout);

        /// <summary>
        /// The Stream inside the result comes straight from the forwarded call; this wrapper
        /// neither reads nor disposes it.
        /// </summary>
        public static Task<Drive2Result<Stream>> GetContentStreamAsync(
            this IDocuments documents,
            GetDocumentContentStreamRequest request
        ) =>
            documents.GetContentStreamAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<Document>> PatchAsync(
            this IDocuments documents,
            PatchDocumentRequest request
        ) =>
            documents.PatchAsync(request, DefaultTimeouts.DefaultTimeout);

        /// <summary>
        /// Operations with no payload to return (copy, move, delete, delete link) report success
        /// through Drive2Result&lt;Unit&gt;.
        /// </summary>
        public static Task<Drive2Result<Unit>> CopyAsync(
            this IDocuments documents,
            CopyDocumentRequest request
        ) =>
            documents.CopyAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<Unit>> MoveAsync(
            this IDocuments documents,
            MoveDocumentRequest request
        ) =>
            documents.MoveAsync(request, DefaultTimeouts.DefaultTimeout);

        /// <summary>
        /// Search yields a read-only list of documents, and Count below yields a DocumentsCount;
        /// both pass the request through unchanged.
        /// </summary>
        public static Task<Drive2Result<IReadOnlyList<Document>>> SearchAsync(
            this IDocuments documents,
            SearchDocumentsRequest request
        ) =>
            documents.SearchAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<DocumentsCount>> CountAsync(
            this IDocuments documents,
            CountDocumentsRequest request
        ) =>
            documents.CountAsync(request, DefaultTimeouts.DefaultTimeout);


        public static Task<Drive2Result<Unit>> DeleteAsync(
            this IDocuments documents,
            DeleteDocumentRequest request
        ) =>
            documents.DeleteAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<PublicLink>> CreatePublicLinkAsync(
            this IDocuments documents,
            CreateLinkRequest request
        ) =>
            documents.CreatePublicLinkAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<Unit>> DeletePublicLinkAsync(
            this IDocuments documents,
            DeletePublicLinkRequest request
        ) =>
            documents.DeletePublicLinkAsync(request, DefaultTimeouts.DefaultTimeout);

        /// <summary>
        /// By-URL overload of GetAsync: a GetDocumentByUrlRequest argument selects this method
        /// instead of the path-based GetAsync above.
        /// </summary>
        public static Task<Drive2Result<Document>> GetAsync(
            this IDocuments documents,
            GetDocumentByUrlRequest request
        ) =>
            documents.GetAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<DownloadedContent>> GetContentAsync(
            this IDocuments documents,
            GetDocumentContentByUrlRequest request
        ) =>
            documents.GetContentAsync(request, DefaultTimeouts.DefaultTimeout);

        public static Task<Drive2Result<DocumentAndContent>> GetDocumentAndContentAsync(
            this IDocuments documents,
            GetDocumentByUrlRequest request
        ) =>
            documents.GetDocumentAndContentAsync(request, DefaultTimeouts.DefaultTimeout);

        /// <summary>
        /// Unlike the other by-URL methods, the stream variant has its own name, so it cannot be
        /// confused with GetContentStreamAsync by overload resolution.
        /// </summary>
        public static Task<Drive2Result<Stream>> GetContentStreamByUrlAsync(
            this IDocuments documents,
            GetDocumentContentStreamByUrlRequest request
        ) =>
            documents.GetContentStreamByUrlAsync(request, DefaultTimeouts.DefaultTimeout);
    }
}

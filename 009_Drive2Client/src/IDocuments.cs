/*
 * Declares the asynchronous document operations of the client: writing, reading metadata and
 * content, patching, copying, moving, searching, counting, deleting, and creating or deleting
 * public links. Every call takes a request object and a timeout, and returns a task of
 * Drive2Result that wraps the payload. Unit is the payload for operations whose success carries no
 * data. Lookups come in two forms, one taking a path-based request and one taking a URL-based
 * request, and the stream downloads take a parameter named timeoutPerRequest instead of timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public interface IDocuments
    {
        Task<Drive2Result<Document>> WriteAsync(WriteDocumentRequest request, TimeSpan timeout);

        Task<Drive2Result<Document>> GetAsync(GetDocumentRequest request, TimeSpan timeout);

        Task<Drive2Result<DownloadedContent>> GetContentAsync(GetDocumentContentRequest request, TimeSpan timeout);

        Task<Drive2Result<DocumentAndContent>> GetDocumentAndContentAsync(
            GetDocumentRequest request,
            TimeSpan timeout);

        Task<Drive2Result<Stream>> GetContentStreamAsync(GetDocumentContentStreamRequest request,
            TimeSpan timeoutPerRequest);

        Task<Drive2Result<Document>> PatchAsync(PatchDocumentRequest request, TimeSpan timeout);

        Task<Drive2Result<Unit>> CopyAsync(CopyDocumentRequest request, TimeSpan timeout);

        Task<Drive2Result<Unit>> MoveAsync(MoveDocumentRequest request, TimeSpan timeout);

        Task<Drive2Result<IReadOnlyList<Document>>> SearchAsync(SearchDocumentsRequest request, TimeSpan timeout);

        Task<Drive2Result<DocumentsCount>> CountAsync(CountDocumentsRequest request, TimeSpan timeout);

        Task<Drive2Result<Unit>> DeleteAsync(DeleteDocumentRequest request, TimeSpan timeout);

        Task<Drive2Result<PublicLink>> CreatePublicLinkAsync(CreateLinkRequest request, TimeSpan timeout);

        Task<Drive2Result<Unit>> DeletePublicLinkAsync(DeletePublicLinkRequest request, TimeSpan timeout);

        /// <summary>
        /// These URL-based overloads share names with the path-based ones above, so the request
        /// type alone picks which one runs.
        /// </summary>
        Task<Drive2Result<Document>> GetAsync(GetDocumentByUrlRequest request, TimeSpan timeout);

        Task<Drive2Result<DownloadedContent>> GetContentAsync(GetDocumentContentByUrlRequest request, TimeSpan timeout);

        Task<Drive2Result<DocumentAndContent>> GetDocumentAndContentAsync(
            GetDocumentByUrlRequest request,
            TimeSpan timeout);

        Task<Drive2Result<Stream>> GetContentStreamByUrlAsync(
            GetDocumentContentStreamByUrlRequest request,
            TimeSpan timeoutPerRequest);
    }
}

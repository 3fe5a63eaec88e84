/*
 * Fetches a document's fields and its content stream together and joins them into a single
 * DocumentAndContentStream result.
 */
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public static class SimultaneousDownloadExtensions
    {
        /// <summary>
        /// Both requests are started before either one is awaited, so they run at the same time.
        /// The results are then combined with SelectMany on Drive2Result.
        /// </summary>
        public static async Task<Drive2Result<DocumentAndContentStream>> GetDocumentAndContentStream(this IDocuments documents, GetDocumentRequest request, System.TimeSpan timeout)
        {
            var fieldsRequest = documents.GetAsync(request, timeout);
            var contentRequest = documents.GetContentStreamAsync(new GetDocumentContentStreamRequest(request.Path), timeout);

            var fieldsResponse = await fieldsRequest.ConfigureAwait(false);
            var contentResponse = await contentRequest.ConfigureAwait(false);
            return fieldsResponse.SelectMany(_ => contentResponse, (fields, content) => new DocumentAndContentStream(fields, content));
        }
    }
}

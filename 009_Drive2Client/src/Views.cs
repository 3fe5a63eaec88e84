/*
 * Implements view search and count by posting the request's search or count body as JSON to a path
 * built from the view name. The request then goes to the SendRequest method of the Entities base
 * class, together with a parser that deserializes the response bytes. Both methods follow the same
 * build, send and parse steps, and they differ only in the endpoint suffix, the body and the
 * result type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;

namespace Drive2.Client
{
    internal class Views : Entities, IViews
    {
        public Views(IAuthProvider authProvider, IClusterClient clusterClient)
            : base(authProvider, clusterClient)
        {
        }

        public Task<Drive2Result<IReadOnlyList<Document>>> SearchDocumentsAsync(
            SearchOnViewRequest request,
            TimeSpan timeout)
        {
            var httpRequest = Request.Post($"v2/views/{request.ViewName}/search")
                .WithJsonContent(request.Search);

            // The parser copies the response content into an array and deserializes it as a
            // read-only list of documents.
            return SendRequest(
                httpRequest,
                response => response.Content.ToArray().FromJson<IReadOnlyList<Document>>(),
                timeout);
        }

        public Task<Drive2Result<DocumentsCount>> CountDocumentsAsync(
            CountOnViewRequest request,
            TimeSpan timeout)
        {
            var httpRequest = Request.Post($"v2/views/{request.ViewName}/count")
                .WithJsonContent(request.Count);

            // Same flow as search, except that the response is deserialized into a single
            // DocumentsCount.
            return SendRequest(
                httpRequest,
                response => response.Content.ToArray().FromJson<DocumentsCount>(),
                timeout);
        }
    }
}

/*
 * Runs the server's chunked upload protocol over a cluster client. An upload session is opened for
 * a new document (InitAsync) or as a patch of an existing one (InitPatchAsync). Bytes are then
 * sent one part at a time with UploadPartAsync, and ResumeAsync asks the server what it already
 * holds for an upload id. Each call first checks the upload id, then builds a Request and passes
 * it, with a response parser and a timeout, to the inherited SendRequest. The static extensions
 * add blocking wrappers, plus overloads that fill in DefaultTimeouts.DefaultTimeout.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;
using Vostok.Clusterclient.Core.Model;

namespace Drive2.Client
{
    /// <summary>
    /// The auth provider and the cluster client go to the Entities base, and every request here is
    /// sent through its SendRequest.
    /// </summary>
    internal class PartialUploads : Entities, IPartialUploads
    {
        public PartialUploads(IAuthProvider authProvider, Vostok.Clusterclient.Core.IClusterClient clusterClient)
            : base(authProvider, clusterClient)
        {
        }

        /// <summary>
        /// The checks run before any request is built, so a null or whitespace id throws
        /// ArgumentException and never reaches the network. The options go as query parameters, and
        /// path, fields and content type go as a JSON body. The reply body is parsed as an
        /// UploadId.
        /// </summary>
        public Task<Drive2Result<UploadId>> InitAsync(InitUploadRequest request, TimeSpan timeout)
        {
            UploadIdValidator.Validate(request.UploadId);
            ContentTypeValidator.Validate(request.ContentType);

            var clusterRequest =
                Request.Post("v2/partial-uploads/init-create")
                    .WithAdditionalQueryParameter("replace-if-exists", request.ReplaceIfExists)
                    .WithAdditionalQueryParameter("days-to-live", request.DaysToLive)
                    .WithAdditionalQueryParameter("replace-children", request.ReplaceChildren)
                    .WithAdditionalQueryParameter("complete-path", request.CompletePathIfAbsent)
                    .WithAdditionalQueryParameter("id", request.UploadId)
                    .WithJsonContent(new {path = request.Path, fields = request.Fields, contentType = request.ContentType});

            // bind-to is added once per node name, so BindTo of [a, b] adds bind-to=a and
            // bind-to=b. A null or empty list adds nothing.
            if (request.BindTo != null && request.BindTo.Any())
                clusterRequest = request.BindTo?.Aggregate(clusterRequest,
                    (acc, nodeName) => acc.WithAdditionalQueryParameter("bind-to", nodeName));

            return SendRequest(clusterRequest, response => response.Content.ToArray().FromJson<UploadId>(), timeout);
        }

        /// <summary>
        /// Unlike InitAsync, only the id goes in the query string, and everything else is nested in
        /// the JSON body. A null FieldsPatch or ExpiryTimePatch still produces the nested fields
        /// and toc objects, with every member null. Filter and FilterEx are copied from the request
        /// as they are.
        /// </summary>
        public Task<Drive2Result<UploadId>> InitPatchAsync(InitPatchUploadRequest request, TimeSpan timeout)
        {
            UploadIdValidator.Validate(request.UploadId);
            ContentTypeValidator.Validate(request.ContentType);

            var clusterRequest =
                Request.Post("v2/partial-uploads/init-patch")
                    .WithAdditionalQueryParameter("id", request.UploadId)
                    .WithJsonContent(new
                    {
                        path = request.Path,
                        fields = new
                        {
                            delete = request.FieldsPatch?.FieldsToDelete,
                            update = request.FieldsPatch?.FieldsToUpdate
                        },
                        toc = new
                        {
                            permanent = request.ExpiryTimePatch?.MakePermanent,
                            days = request.ExpiryTimePatch?.NewDaysToLive,
                            max = request.ExpiryTimePatch?.UseMaxExpiryTime,
                        },
                        contentType = request.ContentType,
                        filter = request.Filter,
                        filterEx = request.FilterEx
                    });

            return SendRequest(clusterRequest, response => response.Content.ToArray().FromJson<UploadId>(), timeout);
        }

        /// <summary>
        /// The upload id goes into the URL path rather than the query string, and the reply body is
        /// parsed as AlreadyUploadedBytes.
        /// </summary>
        public Task<Drive2Result<AlreadyUploadedBytes>> ResumeAsync(ResumeUploadRequest request, TimeSpan timeout)
        {
            UploadIdValidator.Validate(request.UploadId);

            var clusterRequest = Request.Post($"v2/partial-uploads/{request.UploadId}/resume");

            return SendRequest(clusterRequest, response => response.Content.ToArray().FromJson<AlreadyUploadedBytes>(), timeout);
        }

        public Task<Drive2Result<Document>> UploadPartAsync(UploadPartRequest request, TimeSpan timeout)
        {
            return UploadPartAsyncInternal(request, timeout);
        }

        /// <summary>
        /// The public overload sends no Content-Type header, and this internal one adds the given
        /// type to the part request.
        /// </summary>
        internal Task<Drive2Result<Document>> UploadPartAsync(UploadPartRequest request, TimeSpan timeout, string contentType)
        {
            return UploadPartAsyncInternal(request, timeout, contentType);
        }

        /// <summary>
        /// The part goes by PUT, and its byte range goes in a Content-Range header built from
        /// ContentRange. The parser works the other way round from the other calls: it returns a
        /// null Document on 200 OK and parses the body as a Document for any other code it is
        /// given.
        /// </summary>
        private Task<Drive2Result<Document>> UploadPartAsyncInternal(UploadPartRequest request, TimeSpan timeout, string contentType = null)
        {
            UploadIdValidator.Validate(request.UploadId);

            var clusterRequest = Request
                .Put($"v2/partial-uploads/{request.UploadId}/upload")
                .WithContentRangeHeader(request.ContentRange.From, request.ContentRange.To, request.ContentRange.Length)
                .WithContent(request.Content);

            // A null contentType, which is the default, leaves the part request without a
            // Content-Type header.
            if (contentType != null)
                clusterRequest = clusterRequest.WithContentTypeHeader(contentType);

            return SendRequest(clusterRequest, response => response.Code != ResponseCode.Ok ? response.Content.ToArray().FromJson<Document>() : null, timeout);
        }
    }

    /// <summary>
    /// The synchronous overloads block the calling thread until the task ends.
    /// GetAwaiter().GetResult() rethrows the task's own exception instead of wrapping it in an
    /// AggregateException. Overloads without a timeout argument pass
    /// DefaultTimeouts.DefaultTimeout.
    /// </summary>
    public static class PartialUploadsExtensions
    {
        public static Drive2Result<UploadId> Init(this IPartialUploads partialUploads, InitUploadRequest request, TimeSpan timeout)
        {
            return partialUploads.InitAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public static Drive2Result<AlreadyUploadedBytes> Resume(this IPartialUploads partialUploads, ResumeUploadRequest request, TimeSpan timeout)
        {
            return partialUploads.ResumeAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public static Drive2Result<Document> UploadPart(this IPartialUploads partialUploads, UploadPartRequest request, TimeSpan timeout)
        {
            return partialUploads.UploadPartAsync(request, timeout)
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
        }

        public static Drive2Result<UploadId> InitPatch(this IPartialUploads partialUploads, InitPatchUploadRequest request, TimeSpan timeout)
        {
            return partialUploads.InitPatchAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }


        public static Task<Drive2Result<UploadId>> InitAsync(this IPartialUploads partialUploads, InitUploadRequest request)
        {
            return partialUploads.InitAsync(request, DefaultTimeouts.DefaultTimeout);
        }

        public static Task<Drive2Result<AlreadyUploadedBytes>> ResumeAsync(this IPartialUploads partialUploads, ResumeUploadRequest request)
        {
            return partialUploads.ResumeAsync(request, DefaultTimeouts.DefaultTimeout);
        }

        public static Task<Drive2Result<Document>> UploadPartAsync(this IPartialUploads partialUploads, UploadPartRequest request)
        {
            return partialUploads.UploadPartAsync(request, DefaultTimeouts.DefaultTimeout);
        }

        public static Task<Drive2Result<UploadId>> InitPatchAsync(this IPartialUploads partialUploads, InitPatchUploadRequest request)
        {
            return partialUploads.InitPatchAsync(request, DefaultTimeouts.DefaultTimeout);
        }

        /// <summary>
        /// This calls InitAsync with the default timeout directly instead of going through the
        /// timeout-less InitAsync overload, and the result is the same.
        /// </summary>
        public static Drive2Result<UploadId> Init(this IPartialUploads partialUploads, InitUploadRequest request)
        {
            return partialUploads.InitAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public static Drive2Result<AlreadyUploadedBytes> Resume(this IPartialUploads partialUploads, ResumeUploadRequest request)
        {
            return partialUploads.ResumeAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public static Drive2Result<Document> UploadPart(this IPartialUploads partialUploads, UploadPartRequest request)
        {
            return partialUploads.UploadPartAsync(request, DefaultTimeouts.DefaultTimeout)
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
        }

        public static Drive2Result<UploadId> InitPatch(this IPartialUploads partialUploads, InitPatchUploadRequest request)
        {
            return partialUploads.InitPatchAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }
}

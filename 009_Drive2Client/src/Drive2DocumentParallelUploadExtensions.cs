/*
 * Uploads a document's content from a stream in parts through the partial-upload API, either as a
 * new write or as a patch. Each async entry point first starts an upload session with an init
 * call. An init error is returned as the final result, with its response code, error and headers
 * copied over. On success, the session's UploadId and the stream go to WriteStream. There,
 * ParallelWriter reads chunks of the strategy's part size and sends each as an UploadPartRequest,
 * and its run result becomes the document result. Overloads without a strategy use a sequential
 * strategy with 64 MiB parts, and the blocking variants wait on the async ones.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Drive.Common.Utils.Streams;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public static class Drive2DocumentParallelUploadExtensions
    {
        /// <summary>
        /// 64 * 1024 * 1024 = 67,108,864 bytes per part for the default sequential strategy.
        /// </summary>
        private const int PartSize = 64 * 1024 * 1024;

        public static Task<Drive2Result<Document>> PatchStreamDocumentAsync(
            this IPartialUploads partialUploads,
            PatchDocumentStreamRequest request,
            TimeSpan timeoutPerRequest)
        {
            return PatchStreamDocumentAsync(partialUploads, request, PartsUploadStrategy.Sequential(PartSize), timeoutPerRequest);
        }

        public static async Task<Drive2Result<Document>> PatchStreamDocumentAsync(
            this IPartialUploads partialUploads,
            PatchDocumentStreamRequest request,
            PartsUploadStrategy partsUploadStrategy,
            TimeSpan timeoutPerRequest)
        {
            // The patch init carries the path, the field patch and the expiry patch; its content
            // type comes from request.ContentType, not from the content object.
            var initPatchRequest = new InitPatchUploadRequest(
                request.Path,
                request.FieldsPatch,
                request.ExpiryTimePatch
            )
            {   
                ContentType = request.ContentType,
                UploadId = request.UploadId,
                Filter = request.Filter,
                FilterEx = request.FilterEx
            };

            var initResponse = await partialUploads.InitPatchAsync(initPatchRequest, timeoutPerRequest)
                .ConfigureAwait(false);

            // Stops before reading any of the stream when the session cannot be opened.
            if (initResponse.IsError)
                return new Drive2Result<Document>(
                    initResponse.ResponseCode,
                    initResponse.ErrorResult,
                    initResponse.Headers
                );

            return await WriteStream(partialUploads, request.ContentToUpload.Content, partsUploadStrategy, initResponse.OkResult, timeoutPerRequest).ConfigureAwait(false);
        }

        public static Task<Drive2Result<Document>> WriteDocumentStreamAsync(
            this IPartialUploads partialUploads,
            WriteDocumentStreamRequest request,
            TimeSpan timeoutPerRequest)
        {
            return WriteDocumentStreamAsync(partialUploads, request, PartsUploadStrategy.Sequential(PartSize), timeoutPerRequest);
        }

        public static async Task<Drive2Result<Document>> WriteDocumentStreamAsync(
            this IPartialUploads partialUploads,
            WriteDocumentStreamRequest request,
            PartsUploadStrategy partsUploadStrategy,
            TimeSpan timeoutPerRequest)
        {
            // The write init takes its content type from ContentToUpload.MimeType, unlike the
            // patch path.
            var initUploadRequest = new InitUploadRequest(
                request.Path
            )
            {
                Fields = request.Fields,
                UploadId = request.UploadId,
                BindTo = request.BindTo,
                CompletePathIfAbsent = request.CompletePathIfAbsent,
                ContentType = request.ContentToUpload.MimeType,
                DaysToLive = request.DaysToLive,
                ReplaceChildren = request.ReplaceChildren,
                ReplaceIfExists = request.ReplaceIfExists,
            };

            var initResponse = await partialUploads.InitAsync(initUploadRequest, timeoutPerRequest)
                .ConfigureAwait(false);

            if (initResponse.IsError)
                return new Drive2Result<Document>(
                    initResponse.ResponseCode,
                    initResponse.ErrorResult,
                    initResponse.Headers
                );

            return await WriteStream(partialUploads, request.ContentToUpload.Content, partsUploadStrategy, initResponse.OkResult, timeoutPerRequest).ConfigureAwait(false);
        }

        static async Task<Drive2Result<Document>> WriteStream(
            IPartialUploads partialUploads,
            Stream stream,
            PartsUploadStrategy partsUploadStrategy,
            UploadId uploadId,
            TimeSpan timeoutPerRequest
        )
        {
            // Buffers, parallelism and part size all come from the strategy; the same timeout
            // applies to each part request.
            var parallelWriter = new ParallelWriter(
                partsUploadStrategy.BuffersPool,
                partsUploadStrategy.ParallelismLevel,
                partsUploadStrategy.PartSize,
                timeoutPerRequest
            );

            // The first delegate fills a buffer from the stream and the second uploads it. The
            // range spans bytesWritten to bytesWritten + bytesRead - 1, and the total size is sent
            // only with the last part. For example, a 64 MiB first part is sent as 0–67,108,863
            // with no total. A final 10-byte part at offset 67,108,864 is sent as
            // 67,108,864–67,108,873 with a total of 67,108,874.
            var uploadResult = await parallelWriter.Run(
                    (buffer, length, offset) => stream.ReadContentAsync(buffer, length, offset),
                    (budget, buffer, bytesRead, bytesWritten, isLastPart) =>
                        partialUploads.UploadPartAsync(
                            new UploadPartRequest(
                                uploadId.Id,
                                new ContentRange(bytesWritten, bytesWritten + bytesRead - 1,
                                    isLastPart ? (long?) bytesWritten + bytesRead : null), // contentRangeSize is set because it is last part
                                new ArraySegment<byte>(buffer, 0, bytesRead)
                            ),
                            timeoutPerRequest
                        )
                )
                .ConfigureAwait(false);
            return uploadResult;
        }

        /// <summary>
        /// Blocking patch with the default sequential strategy; exceptions surface unwrapped
        /// through GetResult.
        /// </summary>
        public static Drive2Result<Document> PatchStreamDocument(
            this IPartialUploads partialUploads,
            PatchDocumentStreamRequest request,
            TimeSpan timeoutPerRequest) =>
            PatchStreamDocumentAsync(partialUploads, request, timeoutPerRequest).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<Document> PatchStreamDocument(
            this IPartialUploads partialUploads,
            PatchDocumentStreamRequest request,
            PartsUploadStrategy partsUploadStrategy,
            TimeSpan timeoutPerRequest) =>
            PatchStreamDocumentAsync(partialUploads, request, partsUploadStrategy, timeoutPerRequest).ConfigureAwait(false).GetAwaiter().GetResult();

        public static Drive2Result<Document> WriteDocumentStream(
            this IPartialUploads partialUploads,
            WriteDocumentStreamRequest request,
            TimeSpan timeoutPerRequest) =>
            WriteDocumentStreamAsync(partialUploads, request, timeoutPerRequest).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Blocking write with a caller-chosen strategy; the thread waits for the whole upload, not
        /// just one part.
        /// </summary>
        public static Drive2Result<Document> WriteDocumentStream(
            this IPartialUploads partialUploads,
            WriteDocumentStreamRequest request,
            PartsUploadStrategy partsUploadStrategy,
            TimeSpan timeoutPerRequest) =>
            WriteDocumentStreamAsync(partialUploads, request, partsUploadStrategy, timeoutPerRequest).ConfigureAwait(false).GetAwaiter().GetResult();
    }
}

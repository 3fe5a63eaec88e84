/*
 * Carries the inputs for patching a document with content read from a stream. The path and stream
 * content are required and fixed at construction. Fields and expiry patches, filters, upload id
 * and content type can be changed later.
 */
using System;
using JetBrains.Annotations;
using Drive2.ServiceModel;
using Drive2.ServiceModel.ExtendedFilter;

namespace Drive2.Client
{
    public class PatchDocumentStreamRequest
    {
        public PatchDocumentStreamRequest([NotNull] DocumentPath path, [NotNull] StreamContentToUpload contentToUpload)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
            ContentToUpload = contentToUpload ?? throw new ArgumentNullException(nameof(contentToUpload));
        }
        [NotNull]
        public DocumentPath Path { get; }
        [NotNull]
        public StreamContentToUpload ContentToUpload { get; }
        [CanBeNull]
        public FieldsPatch FieldsPatch { get; set; }
        [CanBeNull]
        public ExpiryTimePatch ExpiryTimePatch { get; set; }
        /// <summary>
        /// Each instance gets a new GUID string as its upload id unless the caller replaces it.
        /// </summary>
        [NotNull]
        public string UploadId { get; set; } = Guid.NewGuid().ToString();
        [CanBeNull]
        public DriveFilter Filter { get; set; }
        [CanBeNull]
        public DriveFilterEx FilterEx { get; set; }

        /// <summary>
        /// Defaults to application/octet-stream when the caller sets nothing else.
        /// </summary>
        [NotNull]
        public string ContentType { get; set; } = "application/octet-stream";
    }
}

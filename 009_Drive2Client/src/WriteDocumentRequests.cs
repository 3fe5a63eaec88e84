/*
 * Defines two request shapes for writing a document. WriteDocumentRequest fixes the path, fields
 * and content at construction and requires at least one of fields or content. Its two-argument
 * constructors chain to the three-argument one, so the checks live in one place.
 * WriteDocumentStreamRequest requires both a path and stream content, makes fields an optional
 * settable property, and carries an upload id. Both keep write options such as replacing,
 * completing the path, binding and lifetime as settable properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Drive2.Client.Core;
using Drive2.ServiceModel;
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class WriteDocumentRequest
    {
        public WriteDocumentRequest(
            [NotNull] DocumentPath path,
            [CanBeNull] IReadOnlyDictionary<string, DriveDocumentValue> fields,
            [CanBeNull] ContentToUpload contentToUpload)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
            // Rejects only the case where both are null; fields alone, content alone, or both
            // together are accepted.
            if (fields == null && contentToUpload == null)
                throw new ArgumentException("Either fields or content must not be null");

            // Runs even when only content is given, so the validator can receive null fields here.
            FieldsValidator.ValidateFields(fields);

            Fields = fields;
            ContentToUpload = contentToUpload;
        }

        /// <summary>
        /// A null fields argument still reaches the main constructor, which throws
        /// ArgumentException there because content is null as well.
        /// </summary>
        public WriteDocumentRequest(
            [NotNull] DocumentPath path,
            [NotNull] IReadOnlyDictionary<string, DriveDocumentValue> fields)
            : this(path, fields, null)
        {
        }

        public WriteDocumentRequest(
            [NotNull] DocumentPath path,
            [NotNull] ContentToUpload contentToUpload)
            : this(path, null, contentToUpload)
        {
        }

        [NotNull]
        public DocumentPath Path { get; }

        [CanBeNull]
        public IReadOnlyDictionary<string, DriveDocumentValue> Fields { get; }

        [CanBeNull]
        public ContentToUpload ContentToUpload { get; }

        public bool ReplaceIfExists { get; set; }

        public bool ReplaceChildren { get; set; }

        public bool CompletePathIfAbsent { get; set; }

        [CanBeNull]
        public IReadOnlyList<string> BindTo { get; set; }

        [CanBeNull]
        public int? DaysToLive { get; set; }
    }

    public class WriteDocumentStreamRequest
    {
        /// <summary>
        /// Each new request gets a fresh GUID string as its upload id unless the caller assigns
        /// one; the initializer runs before the constructor body.
        /// </summary>
        [NotNull]
        public string UploadId { get; set; } = Guid.NewGuid().ToString();

        public WriteDocumentStreamRequest(
            [NotNull] DocumentPath path,
            [NotNull] StreamContentToUpload contentToUpload)
        {
            // Unlike WriteDocumentRequest, content is mandatory here, and fields set later through
            // the property are not passed to FieldsValidator in this class.
            Path = path ?? throw new ArgumentNullException(nameof(path));
            ContentToUpload = contentToUpload ?? throw new ArgumentNullException(nameof(contentToUpload));
        }

        [NotNull]
        public DocumentPath Path { get; }

        [NotNull]
        public StreamContentToUpload ContentToUpload { get; }

        public bool ReplaceIfExists { get; set; }

        public bool ReplaceChildren { get; set; }

        public bool CompletePathIfAbsent { get; set; }

        [CanBeNull]
        public IReadOnlyDictionary<string, DriveDocumentValue> Fields { get; set; }

        [CanBeNull]
        public IReadOnlyList<string> BindTo { get; set; }

        [CanBeNull]
        public int? DaysToLive { get; set; }
    }
}

/*
 * Describes one patch of a stored document: its path plus any mix of fields, content and
 * expiry-time patches. Filters can be set after construction. The three short constructors each
 * set one kind of patch, and all of them go through the full constructor, which requires a path
 * and at least one patch.
 */
using JetBrains.Annotations;
using Drive2.ServiceModel;
using Drive2.ServiceModel.ExtendedFilter;

namespace Drive2.Client
{
    public class PatchDocumentRequest
    {
        public PatchDocumentRequest([NotNull] DocumentPath path, [NotNull] FieldsPatch fieldsPatch)
            : this(path, fieldsPatch, null, null)
        {
        }

        public PatchDocumentRequest([NotNull] DocumentPath path, [NotNull] ContentPatch contentPatch)
            : this(path, null, contentPatch, null)
        {
        }

        public PatchDocumentRequest([NotNull] DocumentPath path, [NotNull] ExpiryTimePatch expiryTimePatch)
            : this(path, null, null, expiryTimePatch)
        {
        }

        public PatchDocumentRequest(
            [NotNull] DocumentPath path,
            [CanBeNull] FieldsPatch fieldsPatch,
            [CanBeNull] ContentPatch contentPatch,
            [CanBeNull] ExpiryTimePatch expiryTimePatch)
        {
            Path = path ?? throw new System.ArgumentNullException(nameof(path));
            // Any patch may be null on its own, but all three null throws ArgumentException. For
            // example, (path, null, null, null) fails and (path, fieldsPatch, null, null) passes.
            if(fieldsPatch == null && contentPatch == null && expiryTimePatch == null)
                throw new System.ArgumentException("Patch must not be null");

            FieldsPatch = fieldsPatch;
            ContentPatch = contentPatch;
            ExpiryTimePatch = expiryTimePatch;
        }

        [NotNull]
        public DocumentPath Path { get; }
        [CanBeNull]
        public FieldsPatch FieldsPatch { get; }
        [CanBeNull]
        public ContentPatch ContentPatch { get; }
        [CanBeNull]
        public ExpiryTimePatch ExpiryTimePatch { get; }
        /// <summary>
        /// Filter and FilterEx are the only settable members, and they stay null unless the caller
        /// sets them.
        /// </summary>
        [CanBeNull]
        public DriveFilter Filter { get; set; }
        [CanBeNull]
        public DriveFilterEx FilterEx { get; set; }
    }


}

/*
 * Describes a change to a document's content: Replace carries new content to upload, and Delete
 * returns one shared instance whose content is null.
 */
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class ContentPatch
    {
        public static ContentPatch Replace([NotNull] ContentToUpload contentToUpload) => 
            new ContentPatch(contentToUpload ?? throw new System.ArgumentNullException(nameof(contentToUpload)));

        /// <summary>
        /// Every Delete call returns the same instance, so a null ContentToUpload is what marks a
        /// deletion.
        /// </summary>
        public static ContentPatch Delete() => DeletePatch;

        private ContentPatch(ContentToUpload contentToUpload)
        {
            ContentToUpload = contentToUpload;
        }

        [CanBeNull]
        public ContentToUpload ContentToUpload { get; }

        private static readonly ContentPatch DeletePatch = new ContentPatch(null);
    }
}

/*
 * Carries a required Copy description plus flags, which default to false, for replacing existing
 * targets or children and for creating missing path parts.
 */
using Drive2.ServiceModel;
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class CopyDocumentRequest
    {
        /// <summary>
        /// Single is the default mode unless the caller sets another.
        /// </summary>
        public CopyMode CopyMode { get; set; } = CopyMode.Single;

        public CopyDocumentRequest([NotNull] ServiceModel.Copy copy)
        {
            Copy = copy ?? throw new System.ArgumentNullException(nameof(copy));
        }

        public bool ReplaceIfExists { get; set; }

        public bool ReplaceChildren { get; set; }

        public bool CompletePathIfAbsent { get; set; }

        [NotNull]
        public Copy Copy { get; }
    }
}

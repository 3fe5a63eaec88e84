/*
 * Names the document path to delete, which is required. Recursive defaults to false.
 */
using Drive2.ServiceModel;
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class DeleteDocumentRequest
    {
        public DeleteDocumentRequest([NotNull] DocumentPath path)
        {
            Path = path ?? throw new System.ArgumentNullException(nameof(path));
        }

        [NotNull]
        public DocumentPath Path { get; }

        public bool Recursive { get; set; }
    }
}

/*
 * Identifies a public link by id, which must not be null but may be empty. LinkType stays null
 * unless set.
 */
using JetBrains.Annotations;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public class DeletePublicLinkRequest
    {
        public DeletePublicLinkRequest([NotNull] string id)
        {
            Id = id ?? throw new System.ArgumentNullException(nameof(id));
        }

        [NotNull]
        public string Id { get; }

        [CanBeNull]
        public LinkType? LinkType { get; set; }
    }
}

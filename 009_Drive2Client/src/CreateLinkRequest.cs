/*
 * Wraps the required LinkInfo for a link-creation call, rejecting null with ArgumentNullException.
 */
using JetBrains.Annotations;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public class CreateLinkRequest
    {
        public CreateLinkRequest([NotNull] LinkInfo linkInfo)
        {
            LinkInfo = linkInfo ?? throw new System.ArgumentNullException(nameof(linkInfo));
        }

        [NotNull]
        public LinkInfo LinkInfo { get; }
    }
}

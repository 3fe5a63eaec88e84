/*
 * Wraps a required Count description for a document count call, throwing on null.
 */
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class CountDocumentsRequest
    {
        public CountDocumentsRequest([NotNull] ServiceModel.Count count)
        {
            Count = count ?? throw new System.ArgumentNullException(nameof(count));
        }

        [NotNull]
        public ServiceModel.Count Count { get; }
    }
}

/*
 * Wraps the required Search for a document search call. A null search throws ArgumentNullException
 * at construction.
 */
using System;
using JetBrains.Annotations;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public class SearchDocumentsRequest
    {
        public SearchDocumentsRequest([NotNull] Search search)
        {
            Search = search ?? throw new ArgumentNullException(nameof(search));
        }
        [NotNull]
        public Search Search { get; }
    }
}

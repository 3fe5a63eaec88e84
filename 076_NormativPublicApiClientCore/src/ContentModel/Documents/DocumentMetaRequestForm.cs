/*
 * Argument of the batch meta request; ContentService serializes it to JSON as a single query
 * parameter.
 */
using System.Collections.Generic;

namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class DocumentMetaRequestForm
    {
        public IReadOnlyList<DocIdPair> DocIdPairs { get; }

        public DocumentMetaRequestForm(IReadOnlyList<DocIdPair> docIdPairs)
        {
            DocIdPairs = docIdPairs;
        }
    }
}

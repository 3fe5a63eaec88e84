/*
 * Searches and counts documents through a named view asynchronously; each call takes a request and
 * a timeout and returns a Drive2Result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public interface IViews
    {
        Task<Drive2Result<IReadOnlyList<Document>>> SearchDocumentsAsync(SearchOnViewRequest request, TimeSpan timeout);

        Task<Drive2Result<DocumentsCount>> CountDocumentsAsync(CountOnViewRequest request, TimeSpan timeout);
    }
}

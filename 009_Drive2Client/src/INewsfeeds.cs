/*
 * Fetches news items asynchronously from a request and a timeout, and returns the list wrapped in
 * a Drive2Result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel.Newsfeed;

namespace Drive2.Client
{
    public interface INewsfeeds
    {
        Task<Drive2Result<IReadOnlyList<News>>> GetNewsAsync(GetNewsRequest request, TimeSpan timeout);
    }
}

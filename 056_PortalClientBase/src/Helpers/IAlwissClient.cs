/*
 * Asynchronously fetches a string-to-string map for a URI as a ClientResult, with optional
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Kontur.Api.Client;

namespace Portal.Client.Base.Helpers
{
    internal interface IAlwissClient
    {
        Task<ClientResult<Dictionary<string, string>>> GetExternalTopologyUris(Uri uri, TimeSpan? timeout = null);
    }
}

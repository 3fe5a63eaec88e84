/*
 * Sends a GET to the given URI itself, using an empty relative path, and returns the body
 * deserialized into a string-to-string dictionary wrapped in a ClientResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Kontur.Api.Client;
using Vostok.Clusterclient.Singular;
using Vostok.Clusterclient.Transport;
using Vostok.Logging.Abstractions;
using Vostok.Tracing.Abstractions;

namespace Portal.Client.Base.Helpers
{
    internal class AlwissClient : IAlwissClient
    {
        public Task<ClientResult<Dictionary<string, string>>> GetExternalTopologyUris(Uri uri,
            TimeSpan? timeout = null)
        {
            // A fresh sender is built for each call from the passed URI.
            var requestSender = RequestSenderBuilder.StartNew(uri).Build();
            return requestSender.GetAsync<Dictionary<string, string>>(string.Empty, timeout: timeout);
        }
    }
}

/*
 * Sends a session refresh request through an injected IRequestSender. It returns the new session
 * on a success status and null otherwise, and callers treat that null as the signal to
 * authenticate again.
 */
using System;
using System.Threading.Tasks;
using Portal.Client.Base.Authentication.AuthClient.Models;
using Vostok.Clusterclient.Core.Strategies;

namespace Portal.Client.Base.Authentication.AuthClient
{
    internal class InternalSessionsClient : IInternalSessionsClient
    {
        private readonly IRequestSender sender;
            
        public InternalSessionsClient(IRequestSender sender)
        {
            this.sender = sender;
        }

        public async Task<SessionResponse> RefreshSessionAsync(
            RefreshSessionRequest request,
            TimeSpan? timeout = default)
        {
            // The single-replica strategy sends this call to only one replica, and the timeout is
            // passed through unchanged, null included.
            var result = await sender
                .PostAsync<SessionResponse>(
                    "sessions/v5.13/sessions/refresh",
                    requestEntity: request,
                    strategy: new SingleReplicaRequestStrategy(),
                    timeout: timeout)
                .ConfigureAwait(false);
            
            // Any non-success status becomes null, and the status code itself is not passed on.
            return result.IsSuccessStatusCode ? result.Response : null;
        }
    }
}

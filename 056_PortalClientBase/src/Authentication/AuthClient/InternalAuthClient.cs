/*
 * Sends a login and password request to the authentication endpoint through an injected
 * IRequestSender. It returns the session on a success status and null otherwise, so callers cannot
 * tell one failure cause from another.
 */
using System;
using System.Threading.Tasks;
using Portal.Client.Base.Authentication.AuthClient.Models;
using Vostok.Clusterclient.Core.Strategies;

namespace Portal.Client.Base.Authentication.AuthClient
{
    internal class InternalAuthClient : IInternalAuthClient
    {
        private readonly IRequestSender sender;

        public InternalAuthClient(IRequestSender sender)
        {
            this.sender = sender;
        }
        
        public async Task<SessionResponse> AuthByPasswordAsync(
            AuthByPassRequest request,
            TimeSpan? timeout = default)
        {
            // The single-replica strategy sends this call to only one replica, and the timeout is
            // passed through unchanged, null included.
            var result = await sender
                .PostAsync<SessionResponse>(
                    "auth/v5.13/authenticate-by-pass",
                    requestEntity: request,
                    strategy: new SingleReplicaRequestStrategy(),
                    timeout: timeout)
                .ConfigureAwait(false);
            
            // Any non-success status becomes null, and the status code itself is not passed on.
            return result.IsSuccessStatusCode ? result.Response : null;
        }
    }
}

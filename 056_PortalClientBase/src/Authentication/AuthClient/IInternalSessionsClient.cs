/*
 * Internal contract: exchanges a RefreshSessionRequest for a SessionResponse, with an optional
 * per-call timeout.
 */
using System;
using System.Threading.Tasks;
using Portal.Client.Base.Authentication.AuthClient.Models;

namespace Portal.Client.Base.Authentication.AuthClient
{
    internal interface IInternalSessionsClient
    {
        Task<SessionResponse> RefreshSessionAsync(RefreshSessionRequest request, TimeSpan? timeout = default);
    }
}

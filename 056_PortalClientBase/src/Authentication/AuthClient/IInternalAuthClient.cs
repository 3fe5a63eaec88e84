/*
 * Internal contract: exchanges an AuthByPassRequest for a SessionResponse, with an optional
 * per-call timeout.
 */
using System;
using System.Threading.Tasks;
using Portal.Client.Base.Authentication.AuthClient.Models;

namespace Portal.Client.Base.Authentication.AuthClient
{
    internal interface IInternalAuthClient
    {
        Task<SessionResponse> AuthByPasswordAsync(AuthByPassRequest request, TimeSpan? timeout = default);
    }
}

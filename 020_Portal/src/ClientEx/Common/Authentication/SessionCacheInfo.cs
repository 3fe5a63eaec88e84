/*
 * Holds a cached session response together with the moment it expires.
 */
using System;
using Portal.Auth;

namespace Portal.ClientEx.Common.Authentication
{
    internal class SessionCacheInfo
    {
        public SessionResponse SessionResponse { get; set; }

        public DateTime ExpireDateTime { get; set; }
    }
}

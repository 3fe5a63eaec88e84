/*
 * Cache entry pairing a session with the time it stops being trusted; the session is null after a
 * failed first authentication.
 */
using System;

namespace Portal.Client.Base.Authentication.AuthClient.Models
{
    internal class SessionCacheInfo
    {
        public SessionResponse SessionResponse { get; set; }
        
        public DateTime ExpireDateTime { get; set; }
    }
}

/*
 * Refresh request carrying the current session id and refresh token as the "auth.sid" and
 * "refresh-token" query parameters.
 */
using Portal.Client.Base.Attributes;

namespace Portal.Client.Base.Authentication.AuthClient.Models
{
    internal class RefreshSessionRequest
    {
        [Query(Name = "auth.sid")]
        public string SessionId { get; set; }
        
        [Query(Name = "refresh-token")]
        public string RefreshToken { get; set; }
    }
}

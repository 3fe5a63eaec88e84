/*
 * Session returned by authentication or refresh: the session id and the token used to refresh it.
 */
namespace Portal.Client.Base.Authentication.AuthClient.Models
{
    internal class SessionResponse
    {
        public string SessionId { get; set; }
        
        public string RefreshToken { get; set; }
    }
}

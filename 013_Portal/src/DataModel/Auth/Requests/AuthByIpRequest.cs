/*
 * Carries a session id, refresh token and IP address as plain string fields.
 */
namespace Portal.DataModel.Auth.Requests
{
    public class AuthByIpRequest
    {
        public string SessionId;
        public string RefreshToken;
        public string IpAddress;
    }
}

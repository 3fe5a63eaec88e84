/*
 * Immutable session refresh request: Sid and RefreshToken are marked as optional query parameters
 * named auth.sid and refresh-token; refreshToken defaults to null and sid is not validated.
 */
using Portal.DataModel.RequestBuilding;

namespace Portal.Auth
{
    public class RefreshSessionRequest
    {
        public RefreshSessionRequest(string sid, string refreshToken = null)
        {
            Sid = sid;
            RefreshToken = refreshToken;
        }

        [RequestParameterProperties(RequestVariableLocation.Query, "auth.sid", false)]
        public string Sid { get; }

        [RequestParameterProperties(RequestVariableLocation.Query, "refresh-token", false)]
        public string RefreshToken { get; }
    }
}

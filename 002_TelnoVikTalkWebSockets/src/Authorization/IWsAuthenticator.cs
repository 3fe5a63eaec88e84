/*
 * Contract for turning a request into user info; two authenticator kinds exist.
 */
using System.Threading.Tasks;

namespace TelnoVik.Talk.WebSockets.Authorization;

public interface IWsAuthenticator
{
    Task<WsUserInfo> Authenticate(WsRequest request);
}

public enum AuthenticatorType
{
    Jwt,
    ApiKey
}

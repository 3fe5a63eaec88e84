/*
 * Rate limits per connection, keyed by the request's session id.
 */
namespace TelnoVik.Talk.WebSockets.Attributes;

public class RateLimitBySessionAttribute : RateLimitAttribute
{
    protected override string GetThrottlingKey(WsRequest request)
    {
        return request.SessionId;
    }
}

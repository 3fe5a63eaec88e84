/*
 * Rate limits per client IP address taken from the request context.
 */
namespace TelnoVik.Talk.WebSockets.Attributes;

public class RateLimitByIpAttribute : RateLimitAttribute
{
    protected override string GetThrottlingKey(WsRequest request)
    {
        return request.Context.IpAddress;
    }
}

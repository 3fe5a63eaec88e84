/*
 * Collects request data for a WebSocket connection into one object: headers, host, geolocation,
 * the remote IP as a string (null when unknown) and the user agent, stored as DeviceId. Headers
 * refers to the request's own collection.
 */
using Microsoft.AspNetCore.Http;
using TelnoVik.Talk.Common;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.WebSockets;

public class WsHttpContextInfo
{
    public static WsHttpContextInfo CreateFromHttpContext(HttpContext context)
    {
        return new WsHttpContextInfo
        {
            Headers = context.Request.Headers,
            Host = context.Request.Host.Value,
            GeoLocation = context.GetGeoLocation(),
            IpAddress = context.Connection.RemoteIpAddress?.ToString(),
            DeviceId = context.GetUserAgent()
        };
    }

    public string Host { get; private set; } = null!;
    public IHeaderDictionary Headers { get; private set; } = null!;
    public GeoLocation GeoLocation { get; private set; } = null!;
    public string? IpAddress { get; private set; }
    public string? DeviceId { get; private set; }
}

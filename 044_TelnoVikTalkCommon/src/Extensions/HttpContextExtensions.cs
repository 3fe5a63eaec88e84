/*
 * Reads client details from an ASP.NET Core request: IP, user agent, app platform and the geo
 * headers a fronting proxy adds. Each getter turns a missing or empty value into null, and
 * GetGeoLocation reuses GetClientIp so both report the same IP.
 */
using Microsoft.AspNetCore.Http;

namespace TelnoVik.Talk.Common.Extensions;

public static class HttpContextExtensions
{
    private const string HeaderRealIp = "X-Real-IP";
    private const string HeaderGeoCountry = "X-Geo-Country";
    private const string HeaderGeoRegion = "X-Geo-Region";
    private const string HeaderGeoCity = "X-Geo-City";

    /// <summary>
    /// The proxy's X-Real-IP header, else the connection's remote address.
    /// </summary>
    public static string? GetClientIp(this HttpContext context)
    {
        // A missing header gives an empty string here, and a repeated one its values joined by
        // commas, so the emptiness check covers absence.
        var realIp = context.Request.Headers[HeaderRealIp].ToString();
        // RemoteIpAddress can be null too, and then so is the result.
        return string.IsNullOrEmpty(realIp) ? context.Connection.RemoteIpAddress?.ToString() : realIp;
    }

    public static string? GetUserAgent(this HttpContext context)
    {
        var userAgent = context.Request.Headers.UserAgent.ToString();
        return string.IsNullOrEmpty(userAgent) ? null : userAgent;
    }

    /// <summary>
    /// The header's StringValues converts implicitly to string, and an absent header converts to
    /// null.
    /// </summary>
    public static string? GetAppPlatform(this HttpContext context) => ValueOrNull(context.Request.Headers["X-App-Platform"]);

    /// <summary>
    /// Location as the fronting proxy resolved it into request headers; parts it did not send stay null.
    /// </summary>
    public static GeoLocation GetGeoLocation(this HttpContext context)
    {
        var headers = context.Request.Headers;
        return new GeoLocation
        {
            Ip = context.GetClientIp(),
            Country = ValueOrNull(headers[HeaderGeoCountry]),
            Region = ValueOrNull(headers[HeaderGeoRegion]),
            City = ValueOrNull(headers[HeaderGeoCity]),
        };
    }

    private static string? ValueOrNull(string? value) => string.IsNullOrEmpty(value) ? null : value;
}

/*
 * Reads the X-Real-IP header; a missing header gives an empty string, and repeated values are
 * joined with commas.
 */
using Microsoft.AspNetCore.Http;

namespace Talk.Platform.Common.Extensions;

public static class HttpRequestExtensions
{
    private const string HeaderRealIp = "X-Real-IP";

    public static string GetRealIp(this IHeaderDictionary headers)
    {
        headers.TryGetValue(HeaderRealIp, out var realIp);
        return realIp.ToString();
    }
}

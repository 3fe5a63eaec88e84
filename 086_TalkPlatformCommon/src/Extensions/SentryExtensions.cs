/*
 * Adds a "Document-Policy: js-profiling" response header only when no Document-Policy header is
 * already set.
 */
using Microsoft.AspNetCore.Http;

namespace Talk.Platform.Common.Extensions;

public static class SentryExtensions
{
    public static void SetJsProfiling(this HttpResponse response)
    {
        if (!response.Headers.ContainsKey("Document-Policy"))
        {
            response.Headers.Add("Document-Policy", "js-profiling");
        }
    }
}

/*
 * Options bound for the client: the broadcasting service base URL and API key, read once when the
 * client is built.
 */
using System;

using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.BroadcastingService.Client.Configuration
{
    [AllowMutable]
    public class BroadcastingServiceClientConfiguration
    {
        public Uri Url { get; set; } = null!;

        public string ApiKey { get; set; } = string.Empty;
    }
}

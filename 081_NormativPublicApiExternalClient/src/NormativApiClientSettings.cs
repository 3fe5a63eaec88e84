/*
 * Settings for the external client: an API key provider, one target URL, and a timeout defaulting
 * to ten seconds.
 */
using System;

namespace Normativ.PublicApi.ExternalClient
{
    public class NormativApiClientSettings
    {
        public Func<string> ApiKeyProvider { get; set; }
        public string Url { get; set; }
        public TimeSpan DefaultTimeout { get; set; } = TimeSpan.FromSeconds(10.0);
    }
}

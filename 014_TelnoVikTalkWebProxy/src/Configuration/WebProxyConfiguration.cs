/*
 * Outbound web proxy settings: an on/off switch, the proxy address and its login and password.
 */
namespace TelnoVik.Talk.WebProxy.Configuration
{
    public class WebProxyConfiguration
    {
        public bool IsEnabled { get; init; }
        public string? ProxyUrl { get; init; }
        public string? Login { get; init; }
        public string? Password { get; init; }
    }
}

/*
 * A stored host name whose requests should go out without the proxy.
 */
using Backyard.Data;

namespace TelnoVik.Talk.WebProxy.Entities
{
    public class WebProxyBypassHost : IHasPrimaryKey<string>
    {
        public string Id { get; } = null!;
        public string Host { get; set; } = null!;
    }
}

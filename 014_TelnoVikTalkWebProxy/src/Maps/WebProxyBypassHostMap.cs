/*
 * Maps bypass-host entities to the MongoDB collection named webProxyBypassHosts; WebProxyModule
 * registers this map.
 */
using Backyard.Data.MongoDb;

using TelnoVik.Talk.WebProxy.Entities;

namespace TelnoVik.Talk.WebProxy.Maps
{
    public class WebProxyBypassHostMap: MongoClassMap<WebProxyBypassHost>
    {
        public WebProxyBypassHostMap()
        {
            this.ToCollection("webProxyBypassHosts");
        }
    }
}

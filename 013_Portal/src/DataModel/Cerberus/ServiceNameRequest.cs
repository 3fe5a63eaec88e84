/*
 * Base request holding a service name; only this assembly can construct it or derive from it.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    public class ServiceNameRequest
    {
        internal ServiceNameRequest()
        {
        }
        
        public string Service { get; set; }
    }
}

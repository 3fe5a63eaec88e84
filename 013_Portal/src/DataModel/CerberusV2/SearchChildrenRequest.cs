/*
 * Paged request about an Object in a service with an optional ChildPrefix that is null by default;
 * Take starts at 20 and Skip at 0, and both stay settable.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class SearchChildrenRequest : IServiceNameRequest, IPaginationRequest
    {
        public int Take { get; set; } = 20;

        public SearchChildrenRequest(string service, Object @object, string childPrefix = null)
        {
            Service = service;
            Object = @object;
            ChildPrefix = childPrefix;
        }

        public string Service { get; }
        public Object Object { get; }
        public string ChildPrefix { get; }
        public int Skip { get; set; }
    }
}

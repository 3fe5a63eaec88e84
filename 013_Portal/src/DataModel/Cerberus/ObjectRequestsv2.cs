/*
 * Request types for per-service objects, each built on ServiceNameRequest. Creation takes a
 * NamedObjectInfo, while an update addresses the object by Name and carries a separate ObjectInfo.
 */
using Portal.DataModel.Cerberus.Entities;

namespace Portal.DataModel.Cerberus
{
    public class CreateObjectRequest : ServiceNameRequest
    {
        public NamedObjectInfo ObjectInfo { get; set; }
    }

    public class DeleteObjectByNameRequest : ServiceNameRequest
    {
        public string Name { get; set; }
    }

    public class GetObjectByNameRequest : ServiceNameRequest
    {
        public string Name { get; set; }
    }

    public class GetServiceObjectsRequest : ServiceNameRequest, IPaginationRequest
    {
        /// <summary>
        /// Paging defaults to the first 100 objects: Skip 0, Take 100.
        /// </summary>
        public int Take { get; set; } = 100;

        public int Skip { get; set; } = 0;
    }

    public class UpdateObjectByNameRequest : ServiceNameRequest
    {
        public string Name { get; set; }

        public ObjectInfo ObjectInfo { get; set; }
    }

}

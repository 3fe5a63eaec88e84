/*
 * Request types for named groups of operations in a service, with the same fields as the obsolete
 * Job requests. Creation takes the full operation list. An update takes a name, a description and
 * separate lists of operations to append and to remove.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus.Entities;

namespace Portal.DataModel.Cerberus
{
    public class CreateOperationsGroupRequest : ServiceNameRequest
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public List<string> Operations { get; set; }
    }

    public class DeleteOperationsGroupRequest : ServiceNameRequest
    {
        public string Name { get; set; }
    }

    public class GetOperationsGroupsRequest : ServiceNameRequest
    {
    }

    public class UpdateOperationsGroupRequest : ServiceNameRequest
    {
        public string Name { get; set; }

        public string Description { get; set; }
        public List<string> AppendOperations { get; set; }

        public List<string> RemoveOperations { get; set; }
    }
}

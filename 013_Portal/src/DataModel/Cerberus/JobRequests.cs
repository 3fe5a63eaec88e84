/*
 * Request types for Job operations, each marked Obsolete (a warning only) in favour of the
 * OperationsGroup requests, which have the same fields. Every one extends ServiceNameRequest, most
 * add a group name, and the create and update forms add a description and operation lists.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
	[System.Obsolete("Используйте CreateOperationsGroupRequest. Job была переименована в OperationsGroup.")]
	public class CreateJobRequest : ServiceNameRequest
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public List<string> Operations { get; set; }
    }

	[System.Obsolete("Используйте DeleteOperationsGroupRequest. Job была переименована в OperationsGroup.")]
	public class DeleteJobRequest : ServiceNameRequest
    {
        public string Name { get; set; }
    }

	[System.Obsolete("Используйте GetOperationsGroupsRequest. Job была переименована в OperationsGroup.")]
	public class GetJobsRequest : ServiceNameRequest
    {

    }

	[System.Obsolete("Используйте UpdateOperationsGroupRequest. Job была переименована в OperationsGroup.")]
	public class UpdateJobRequest : ServiceNameRequest
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// An update names the operations to add and the operations to remove separately, instead
        /// of replacing the whole list.
        /// </summary>
        public List<string> AppendOperations { get; set; }

        public List<string> RemoveOperations { get; set; }
    }
}

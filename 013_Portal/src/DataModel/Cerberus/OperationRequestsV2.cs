/*
 * Request types for a service's operations. Create and update share one shape and both implement
 * IOperationRequest and IOperationNameRequest, so code written against those interfaces handles
 * either one. Delete carries only the operation name, and listing carries only the service.
 */
using Portal.DataModel.Cerberus.Entities;

namespace Portal.DataModel.Cerberus
{
    public class CreateOperationRequest : ServiceNameRequest, IOperationRequest, IOperationNameRequest
    {
        public string OperationName { get; set; }

		public OperationInfo Operation { get; set; }
    }

    public class DeleteOperationRequest : ServiceNameRequest, IOperationNameRequest
    {
        public string OperationName { get; set; }
    }

    public class GetOperationsRequest : ServiceNameRequest
    {
    }

    public class UpdateOperationRequest : ServiceNameRequest, IOperationRequest, IOperationNameRequest
    {
        public string OperationName { get; set; }

		public OperationInfo Operation { get; set; }
    }
}

/*
 * Operation request that adds an OperationInfo to the operation name.
 */
using Portal.DataModel.Cerberus.Entities;

namespace Portal.DataModel.Cerberus
{
	public interface IOperationRequest: IOperationNameRequest
	{
		OperationInfo Operation { get; set; }
	}
}

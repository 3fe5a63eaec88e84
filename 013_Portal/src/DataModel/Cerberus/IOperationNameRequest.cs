/*
 * Request that carries an operation name as a settable string.
 */
namespace Portal.DataModel.Cerberus
{
	public interface IOperationNameRequest
	{
		string OperationName { get; set; }
	}
}

/*
 * Settable paging fields for requests: Take and Skip counts.
 */
namespace Portal.DataModel.Cerberus
{
	public interface IPaginationRequest
	{
		int Take { get; set; }
		int Skip { get; set; }
	}
}

/*
 * Read-only paging window for requests: Take and Skip counts.
 */
namespace Portal.DataModel.CerberusV2
{
	public interface IPaginationRequest
	{
		int Take { get; }
		int Skip { get; }
	}
}

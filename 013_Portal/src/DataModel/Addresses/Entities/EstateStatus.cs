/*
 * Estate kinds for addresses, None = 0 through HouseHold = 3.
 */
namespace Portal.DataModel.Addresses.Entities
{
	public enum EstateStatus
	{
		None = 0,
		Hold = 1,
		House = 2,
		HouseHold = 3
	}
}

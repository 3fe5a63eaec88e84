/*
 * House number ranges; values start at 1, so default(HouseRangeType) is unnamed.
 */
namespace Portal.DataModel.Addresses.Entities
{
	public enum HouseRangeType
	{
		Even = 1,
		Odd = 2,
		Full = 3
	}
}

/*
 * Sort orders, with Ascending = 0 as the default enum value.
 */
namespace Portal.Common
{
	public enum SortDirection
	{
		Ascending	= 0,
		Descending	= 1,
	}
}

/*
 * Kinds of change event on a record, each with a fixed value.
 */
namespace Portal.Common
{
	public enum EventType
	{
		Create = 0,
		Update = 1,
		Delete = 2,
		Restore = 3,
		MergeTo = 4,
		MergeIn = 5,
		DeletePermanently = 6
	}
}

/*
 * Access levels, with Unknown = 0 kept apart from None = 1.
 */
namespace Portal.DataModel.Authorizator
{
	public enum AuthorizatorAccessLevel
	{
		Unknown = 0,
		None = 1,
		Read = 2,
		ReadWrite = 3
	}
}

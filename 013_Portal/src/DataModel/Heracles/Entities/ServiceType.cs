/*
 * Service kinds, Unknown = 0 through TestDrive = 3.
 */
namespace Portal.DataModel.Heracles.Entities
{
	public enum ServiceType
	{
		Unknown = 0,
		Sale = 1,
		Renewal = 2,
		TestDrive = 3
	}
}

/*
 * Structure kinds for addresses, None = 0 through Liter = 3.
 */
namespace Portal.DataModel.Addresses.Entities
{
	public enum StructureStatus
	{
		None = 0,
		Structure = 1,
		Construction = 2,
		Liter = 3,
	}
}

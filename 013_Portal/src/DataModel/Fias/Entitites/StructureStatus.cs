/*
 * Structure kinds, None = 0 through Liter = 3.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum StructureStatus
	{
		None = 0,
		Structure = 1,
		Construction = 2,
		Liter = 3,
	}
}

/*
 * Additional house kinds, None = 0 through Housing = 4.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum GarHouseAddType
	{
		None = 0,
		Structure = 1,
		Construction = 2,
		Litera = 3,
		Housing = 4
	}
}

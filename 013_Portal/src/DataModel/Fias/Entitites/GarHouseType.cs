/*
 * House types in the GAR schema, None = 0 through UnfinishedConstruction = 14, all explicitly
 * numbered.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum GarHouseType
	{
		None = 0,
		Hold = 1,
		House = 2,
		HouseHold = 3,
		Garage = 4,
		Building = 5,
		Mine = 6,
		Structure = 7,
		Construction = 8,
		Litera = 9,
		Housing = 10,
		Basement = 11,
		BoilerRoom = 12,
		Cellar = 13,
		UnfinishedConstruction = 14
	}
}

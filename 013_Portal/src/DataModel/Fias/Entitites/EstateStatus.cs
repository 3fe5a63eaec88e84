/*
 * Estate kinds, None = 0 to UnfinishedConstruction = 10; values 0 to 3 match
 * Addresses.EstateStatus.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum EstateStatus
	{
		None = 0,
		Hold = 1,
		House = 2,
		HouseHold = 3,
		Garage = 4,
		Building = 5,
		Mine = 6,
		Basement = 7,
		BoilerRoom = 8,
		Cellar = 9,
		UnfinishedConstruction = 10
	}
}

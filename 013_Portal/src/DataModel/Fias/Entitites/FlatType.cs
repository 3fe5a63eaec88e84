/*
 * Flat or premises types, explicitly numbered None = 0 to CarPlace = 14.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum FlatType
	{
		None = 0,
		Placement = 1,
		Apartment = 2,
		Office = 3,
		Room = 4,
		WorkArea = 5,
		Stock = 6,
		ShoppingRoom = 7,
		Workshop = 8,
		Pavilion = 9,
		Basement = 10,
		BoilerRoom = 11,
		Cellar = 12,
		Garage = 13,
		CarPlace = 14
	}
}

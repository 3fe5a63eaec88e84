/*
 * Address object levels, explicitly numbered from None = 0 through Region = 1 down to CarPlace =
 * 18.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum AddressObjectLevel
	{
		None = 0,
		Region = 1,
		AutonomousCounty = 2,
		District = 3,
		MunicipalDistrict = 4,
		UrbanSettlement = 5,
		City = 6,
		IntracityArea = 7,
		Settlement = 8,
		PlanningStructure = 9,
		Street = 10,
		Stead = 11,
		House = 12,
		Building = 13,
		Apartment = 14,
		Room = 15,
		ExtraArea = 16,
		ExtraAreaStreet = 17,
		CarPlace = 18
	}
}

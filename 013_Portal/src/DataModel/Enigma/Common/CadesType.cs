/*
 * Signature formats, Unknown = 0 then implicitly Cms = 1 through CadesA = 10.
 */
namespace Portal.DataModel.Enigma.Common
{
	public enum CadesType
	{
		Unknown = 0,
		Cms,
		CadesBes,
		CadesEpes,
		CadesT,
		CadesC,
		CadesXType1,
		CadesXType2,
		CadesXLongType1,
		CadesXLongType2,
		CadesA
	}
}

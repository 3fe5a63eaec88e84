/*
 * Address match outcomes, MATCH = 0 through NOT_MATCH = 3.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum MatchResult
	{
		MATCH = 0,
		NOT_STRICT_MATCH = 1,
		PARTS_NOT_MATCH = 2,
		NOT_MATCH = 3,
	}
}

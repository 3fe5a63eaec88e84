/*
 * Division kinds, Administrative = 0 as default, Municipal = 1.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum DivisionType
	{
		Administrative = 0,
		Municipal = 1
	}
}

/*
 * Address schema choice, Fias = 0 as default, Gar = 1.
 */
namespace Portal.DataModel.Fias.Entitites
{
	public enum FiasSchema
	{
		Fias = 0,
		Gar = 1
	}
}

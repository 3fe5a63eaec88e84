/*
 * Liveness flag with Inactive = 0 as the default value.
 */
namespace Portal.DataModel.Fias.Entities
{
	public enum LiveStatus
	{
		Inactive = 0,
		Active = 1
	}
}

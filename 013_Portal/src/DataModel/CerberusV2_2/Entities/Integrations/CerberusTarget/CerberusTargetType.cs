/*
 * Target kinds Object = 1 and Role = 2; zero is unnamed.
 */
namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget
{
	public enum CerberusTargetType
	{
		Object = 1,
		Role = 2
	}
}

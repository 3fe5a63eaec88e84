/*
 * External target kinds; the only member is 1, zero is unnamed.
 */
namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget
{
	public enum ExternalTargetType
	{
		PandoraResource = 1
	}
}

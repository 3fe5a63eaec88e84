/*
 * Permission event aimed at a principal, described by PrincipalInfo.
 */
namespace Portal.DataModel.CerberusV2
{
	public class PrincipalPermissionEvent : PermissionEvent
	{
		public PrincipalInfo Principal { get; set; }
	}
}

/*
 * Privilege event that also carries a role name and principal info.
 */
namespace Portal.DataModel.CerberusV2
{
	public class AssignmentEvent : PrivilegeEvent
	{
		public string Role { get; set; }

		public PrincipalInfo Principal { get; set; }
	}
}

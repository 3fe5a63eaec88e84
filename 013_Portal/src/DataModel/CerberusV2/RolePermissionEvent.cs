/*
 * Permission event aimed at a role given by name.
 */
namespace Portal.DataModel.CerberusV2
{
	public class RolePermissionEvent : PermissionEvent
	{
		public string Role { get; set; }
	}
}

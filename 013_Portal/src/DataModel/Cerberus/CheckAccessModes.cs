/*
 * Two modes for access checks, implicitly Session = 0 and RolesList = 1.
 */
namespace Portal.DataModel.Cerberus
{
	public enum CheckAccessModes
	{
		Session,
		RolesList,
	}
}

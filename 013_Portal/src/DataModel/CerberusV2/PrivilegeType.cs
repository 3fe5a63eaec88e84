/*
 * Privilege kinds stored as a byte, Unknown = 0 through RolePermission = 3.
 */
namespace Portal.DataModel.CerberusV2
{
	public enum PrivilegeType : byte
	{
		Unknown = 0x00,
		RoleAssignment = 0x01,
		PrincipalPermission = 0x02,
		RolePermission = 0x03
	}
}

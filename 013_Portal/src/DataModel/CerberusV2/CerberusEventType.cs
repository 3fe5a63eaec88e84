/*
 * Access-control event kinds, Unknown = 0 then creation, update and deletion of assignments,
 * permissions, services, roles, objects and operations, plus principal merges.
 */
namespace Portal.DataModel.CerberusV2
{
	public enum CerberusEventType
	{
		Unknown = 0,
		CreateAssignment = 1,
		DeleteAssignment = 2,
		CreateRolePermission = 3,
		UpdateRolePermission = 4,
		DeleteRolePermission = 5,
		CreatePrincipalPermission = 6,
		UpdatePrincipalPermission = 7,
		DeletePrincipalPermission = 8,
		CreateService = 9,
		CreateRole = 10,
		DeleteService = 11,
		DeleteRole = 12,
		DeleteObject = 13,
		DeleteOperation = 14,
		DeleteOperationGroup = 15,
		MergePrincipals = 16
	}
}

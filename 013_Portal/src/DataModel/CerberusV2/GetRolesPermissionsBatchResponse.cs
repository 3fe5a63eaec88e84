/*
 * Batch response holding one list of role permissions.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class GetRolesPermissionsBatchResponse
	{
		public List<RolePermissions> Permissions { get; set; }
	}
}

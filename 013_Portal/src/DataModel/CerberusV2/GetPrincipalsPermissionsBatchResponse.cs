/*
 * Batch response holding one list of principal permissions.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class GetPrincipalsPermissionsBatchResponse
	{
		public List<PrincipalPermissions> Permissions { get; set; }
	}
}

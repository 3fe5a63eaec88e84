/*
 * PermissionsDetails may be null, while Objects is declared non-null yet starts null until
 * assigned.
 */
#nullable enable
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class CheckObjectsResponse
	{
		public List<PrincipalCumulativePermissions>? PermissionsDetails { get; set; }
		
		public List<ObjectOperations> Objects { get; set; } = null!;
	}
}

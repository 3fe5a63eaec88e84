/*
 * Response body listing principal cumulative permissions.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class GetCumulativePermissionsResponse
	{
		public List<PrincipalCumulativePermissions> CumulativePermissions { get; set; }
	}
}

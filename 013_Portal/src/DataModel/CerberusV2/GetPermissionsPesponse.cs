/*
 * Response body with a list of Cerberus-namespace Permission entries.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus;

namespace Portal.DataModel.CerberusV2
{
	public class GetPermissionsPesponse
	{
		public List<Permission> Permissions { get; set; }
	}
}

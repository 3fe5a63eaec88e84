/*
 * Response body holding the list of role names.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class CheckRolesResponse
	{
		public List<string> Roles { get; set; }
	}
}

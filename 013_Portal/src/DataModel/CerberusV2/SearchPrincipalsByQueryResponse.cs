/*
 * Response body with found principals and their rights.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class SearchPrincipalsByQueryResponse
	{
		public List<PrincipalWithRights> FoundItems { get; set; }
	}
}

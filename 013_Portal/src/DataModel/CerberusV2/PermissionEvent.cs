/*
 * Privilege event listing the operations and operation groups granted and removed; each collection
 * is exposed read-only but can be replaced whole.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2 
{
	public class PermissionEvent : PrivilegeEvent
	{
		public IReadOnlyCollection<string> GrantedOperations { get; set; }

		public IReadOnlyCollection<string> RemovedOperations { get; set; }

		public IReadOnlyCollection<string> GrantedOperationGroups { get; set; }

		public IReadOnlyCollection<string> RemovedOperationGroups { get; set; }
	}
}

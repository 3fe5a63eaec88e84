/*
 * Response listing external integrations; it is marked obsolete, which raises only a compiler
 * warning.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	[Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
	public class GetIntegrationsResponse
	{
		public List<ExternalIntegration> Integrations { get; set; }
	}
}

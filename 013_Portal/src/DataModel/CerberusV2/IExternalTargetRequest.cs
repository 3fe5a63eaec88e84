/*
 * Obsolete request that exposes an external target type; uses raise warnings.
 */
using System;

namespace Portal.DataModel.CerberusV2
{
	[Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
	public interface IExternalTargetRequest
	{
		ExternalTargetType ExternalTargetType { get; }
	}
}

/*
 * Obsolete request that exposes a target id; each use raises a warning.
 */
using System;

namespace Portal.DataModel.CerberusV2
{
	[Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
	public interface ICerberusTargetRequest
	{
		ICerberusTargetId CerberusTarget { get; }
	}
}

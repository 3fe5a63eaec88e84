/*
 * Obsolete target type enum; each use raises a compiler warning.
 */
using System;

namespace Portal.DataModel.CerberusV2
{
	[Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
	public enum CerberusTargetType
	{
		Object = 1
	}
}

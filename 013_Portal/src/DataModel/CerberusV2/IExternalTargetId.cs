/*
 * Obsolete equatable external target id exposing its target type.
 */
using Newtonsoft.Json;
using System;

namespace Portal.DataModel.CerberusV2
{
	[Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
	public interface IExternalTargetId: IEquatable<IExternalTargetId>
	{
		ExternalTargetType Type { get; }
	}
}

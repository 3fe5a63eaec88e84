/*
 * Obsolete equatable target id whose JSON form goes through CerberusTargetIdJsonConverter.
 */
using Newtonsoft.Json;
using System;

namespace Portal.DataModel.CerberusV2
{
	[Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
	[JsonConverter(typeof(CerberusTargetIdJsonConverter))]
	public interface ICerberusTargetId: IEquatable<ICerberusTargetId>
	{
		CerberusTargetType Type { get; }
	}
}

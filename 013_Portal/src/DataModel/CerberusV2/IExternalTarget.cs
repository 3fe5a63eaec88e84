/*
 * Obsolete equatable external target whose JSON form goes through ExternalTargetJsonConverter.
 */
using Newtonsoft.Json;
using System;

namespace Portal.DataModel.CerberusV2
{
	[JsonConverter(typeof(ExternalTargetJsonConverter))]
	[Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
	public interface IExternalTarget: IEquatable<IExternalTarget>
	{
		IExternalTargetId Id { get; }
	}
}

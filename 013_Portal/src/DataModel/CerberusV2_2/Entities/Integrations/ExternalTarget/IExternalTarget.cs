/*
 * Equatable external target read through ExternalTargetJsonConverter, holding its typed id.
 */
using Newtonsoft.Json;
using System;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget
{
	[JsonConverter(typeof(Converters.ExternalTargetJsonConverter))]
	public interface IExternalTarget: IEquatable<IExternalTarget>
	{
		IExternalTargetId Id { get; }
	}
}

/*
 * Equatable target read through CerberusTargetJsonConverter, whose Type tells its kind.
 */
using Newtonsoft.Json;
using System;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget
{
	[JsonConverter(typeof(Converters.CerberusTargetJsonConverter))]
	public interface ICerberusTarget : IEquatable<ICerberusTarget>
	{
		CerberusTargetType Type { get; }
	}
}

using l.Json;
using System;

namespace Portal.DataModel.CerberusV2
{
	/// <summary>
	/// The converter picks the concrete violation from Type.
	/// </summary>
	[JsonConverter(typeof(ViolationJsonConverter))]
	public interface IViolation
	{
		[JsonConverter(typeof(l.Json.Converters.EnumDescriptionConverter))]
		ViolationType Type { get; }
	}
}

/*
 * Violation read through ViolationJsonConverter, whose Type is written by
 * EnumDescriptionConverter.
 */
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization.Converters;
using System;

namespace Portal.DataModel.CerberusV2
{
	[JsonConverter(typeof(ViolationJsonConverter))]
	public interface IViolation
	{
		[JsonConverter(typeof(EnumDescriptionConverter))]
		ViolationType Type { get; }
	}
}

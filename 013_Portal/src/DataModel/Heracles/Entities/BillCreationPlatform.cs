/*
 * Bill creation platforms, 0 and 1, written to JSON through EnumDescriptionConverter.
 */
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization.Converters;

namespace Portal.DataModel.Heracles.Entities
{
	[JsonConverter(typeof(EnumDescriptionConverter))]
	public enum BillCreationPlatform
	{
		Billy = 0,
		Cs = 1
	}
}

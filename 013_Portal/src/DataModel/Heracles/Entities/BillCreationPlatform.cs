using l.Json;
using l.Json.Converters;

namespace Portal.DataModel.Heracles.Entities
{
	/// <summary>
	/// Serialized through EnumDescriptionConverter.
	/// </summary>
	[JsonConverter(typeof(EnumDescriptionConverter))]
	public enum BillCreationPlatform
	{
		Billy = 0,
		Cs = 1
	}
}

/*
 * OrdinalEnumConverter is a Json.NET converter that writes the Heracles enums as plain integers
 * and reads integers back into them. The Bill properties use it through attributes. For example, a
 * member whose underlying value is 2 is written as 2, and reading 2 returns that member again.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Heracles.Entities;

namespace Portal.DataModel.Heracles.Utilities
{
	public class OrdinalEnumConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value == null)
			{
				writer.WriteNull();
			}
			else
			{
				// The cast from a boxed enum to int works only for an enum whose underlying type
				// is int.
				writer.WriteValue((int)value);
			}
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return Enum.ToObject(objectType, reader.Value);
		}

		/// <summary>
		/// When the converter is registered in a serializer's converter list, this limits it to the
		/// five enums named here.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(BillState) ||
			       objectType == typeof(ServiceType) ||
			       objectType == typeof(BillType) ||
			       objectType == typeof(SellType) ||
			       objectType == typeof(Platform);
		}
	}
}

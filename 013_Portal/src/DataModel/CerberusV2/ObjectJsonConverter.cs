/*
 * Serializes an Object as its escaped path string and reads it back through Object.FromString.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.CerberusV2
{
    internal class ObjectJsonConverter : JsonConverter
    {
        public override bool CanRead => true;

        public override bool CanWrite => true;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(value.ToString());

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // An already populated value is returned untouched, and the JSON token is ignored in
            // that case.
            if (existingValue != null)
                return existingValue;

            // If reader.Value is null, FromString yields a zero-segment path equal to Root rather
            // than null.
            var value = (string)reader.Value;

            return Object.FromString(value);
        }

        public override bool CanConvert(Type objectType) => objectType == typeof(Object);
    }
}

/*
 * Generic converter between a string-keyed dictionary and a JSON object. Each value is converted
 * with the calling serializer, so its settings and the value type's own converters still apply in
 * both directions.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Portal.DataModel.Cerberus.Utilities
{
    internal class DictionaryStringObjectConverter<TValue>: JsonConverter
    {
        public override bool CanRead => true;
        public override bool CanWrite => true;

        public override bool CanConvert(Type objectType)
        {
            return typeof(IDictionary<string, TValue>).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            // A supplied dictionary is reused and filled in place; Add throws if a key is already
            // present in it.
            var result = (IDictionary<string, TValue>)(existingValue ?? new Dictionary<string, TValue>());

            foreach (var var in jObject.Properties())
                result.Add(var.Name, var.Value.ToObject<TValue>(serializer));

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dictionary = (IDictionary<string, TValue>)value;
            var jObject = new JObject();

            // JObject.FromObject requires each value to serialize as a JSON object, so TValue
            // can't be a primitive or an array type.
            foreach (var var in dictionary)
                jObject.Add(var.Key, JObject.FromObject(var.Value, serializer));

            jObject.WriteTo(writer);
        }
    }
}

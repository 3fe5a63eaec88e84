/*
 * Reads and writes a dictionary from strings to string lists as a JSON object whose properties
 * hold string arrays, for example {"admin":["x","y"]}. Writing and reading use the same layout.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Portal.DataModel.Cerberus.Utilities
{
    internal class AssignmentsDictionaryConverter : JsonConverter
    {
        public override bool CanRead => true;
        public override bool CanWrite => true;
        
        public override bool CanConvert(Type objectType)
        {
            return typeof(IDictionary<string, List<string>>).IsAssignableFrom(objectType);
        }
        
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            // A supplied dictionary is filled in place. Because Add is used, a key already present
            // in it makes the read throw.
            var result = (IDictionary<string, List<string>>)(existingValue ?? new Dictionary<string, List<string>>());

            foreach (var var in jObject.Properties())
            {
                var values = var.Value.ToObject<List<string>>();
                result.Add(var.Name, values);
            }

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dictionary = (IDictionary<string, List<string>>)value;
            var jObject = new JObject();
        
            foreach (var var in dictionary)
            {
                // Each list becomes a JSON array of its strings, in list order.
                jObject.Add(var.Key, new JArray(var.Value));
            }

            jObject.WriteTo(writer);
        }

    }
}

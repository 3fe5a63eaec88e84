/*
 * Maps object names to ObjectOperations while keeping the JSON flat. Each property is an object
 * name whose value is the plain array of allowed operations, with no AllowedOperations wrapper.
 * Both AuthObjectsConstraints and CheckObjectsResponse use this layout.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Portal.DataModel.Cerberus.Utilities
{
    internal class ObjectOperationsDictionaryConverter : JsonConverter
    {
        public override bool CanRead => true;
        public override bool CanWrite => true;
        
        public override bool CanConvert(Type objectType)
        {
            return typeof(IDictionary<string, ObjectOperations>).IsAssignableFrom(objectType);
        }
        
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            
            // A supplied dictionary is filled in place; a key already in it makes Add throw.
            var result = (IDictionary<string, ObjectOperations>)(existingValue ?? new Dictionary<string, ObjectOperations>());

            foreach (var var in jObject.Properties())
            {
                // For example, {"doc":["read","edit"]} yields the key doc with AllowedOperations
                // [read, edit].
                var operations = var.Value.ToObject<List<string>>();
                result.Add(var.Name, new ObjectOperations { AllowedOperations = operations});
            }

            return result;
        }
        
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dictionary = (IDictionary<string, ObjectOperations>)value;
            var jObject = new JObject();
        
            foreach (var var in dictionary)
            {
                // Writing reverses the read: each AllowedOperations list is emitted as a bare
                // array under its object name.
                var operationsToPost = var.Value.AllowedOperations;
                jObject.Add(var.Key, new JArray(operationsToPost));
            }

            jObject.WriteTo(writer);
        }
    }
}

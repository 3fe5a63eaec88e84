/*
 * Reads a PermittedObject, then derives its AllowedJobs map from AllowedOperationsGroups. Writing
 * falls back to default serialization because CanWrite is false.
 */
using System;
using System.Linq;
using Portal.DataModel.Cerberus.Entities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus.Utilities
{
    internal class PermittedObjectConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var endpoint = new PermittedObject();
            // Populate fills a fresh instance directly, so this converter is not called again for
            // the same object.
            serializer.Populate(reader, endpoint);

            // Each JobOperations shares its group's Operations list instance. A null
            // AllowedOperationsGroups leaves AllowedJobs null.
            endpoint.AllowedJobs = endpoint.AllowedOperationsGroups?.ToDictionary(
                pair => pair.Key,
                pair => new JobOperations {Operations = pair.Value.Operations}
            );

            return endpoint;
        }
        
        public override bool CanConvert(Type objectType)
        {
            return typeof(PermittedObject).IsAssignableFrom(objectType);
        }
    }
}

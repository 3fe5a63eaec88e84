using System;
using System.Linq;
using Portal.DataModel.Cerberus.Entities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus.Utilities
{
    /// <summary>
    /// Read-only converter for ServicePermissions that derives the obsolete AllowedJobs.
    /// </summary>
    internal class ServicePermissionsConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var endpoint = new ServicePermissions();
            // Populate must run first so AllowedOperationsGroups is filled.
            serializer.Populate(reader, endpoint);

            // Copies each group's operations into a JobOperations; null groups give null
            // AllowedJobs.
            endpoint.AllowedJobs = endpoint.AllowedOperationsGroups?.ToDictionary(
                pair => pair.Key,
                pair => new JobOperations {Operations = pair.Value.Operations}
            );

            return endpoint;
        }
        
        public override bool CanConvert(Type objectType)
        {
            // Тут в теории можно использовать один и тот же конвертер с PermittedObject, потому что
            // этот код не зависит от конкретного типа (кроме того, что значение должно быть объявлено свойство
            // AllowedOperationsGroups), но может оказаться что-то из этого лишнее.
            return typeof(PermittedObject).IsAssignableFrom(objectType);
        }
    }
}

using System;
using System.Linq;
using Portal.DataModel.Cerberus.Entities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus.Utilities
{
    /// <summary>
    /// Read-only converter that also fills the obsolete AllowedJobs.
    /// </summary>
    internal class ObjectPermissionsCollectionConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Populate fills the properties first; AllowedJobs is then derived from them.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var endpoint = new ObjectPermissionsCollection ();
            serializer.Populate(reader, endpoint);

            // Copies each group's operation list into a JobOperations; stays null when
            // AllowedOperationsGroups is null.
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
